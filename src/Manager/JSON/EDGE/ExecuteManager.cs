using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using CaoProv.PELVITIA.SYNOTO.Models.JSON.EDGE;

namespace CaoProv.PELVITIA.SYNOTO.Manager.JSON.EDGE
{
    /// <summary>
    /// コマンドの実行を行うクラス
    /// </summary>
    internal class ExecuteManager : ExecuteManagerBase
    {
        /// <summary>
        /// 検算技術データ管理・EDGE利用機能で表される、「リソースデータを登録する機能」
        /// へPUTリクエストを送信し、JSON形式のデータを登録します。
        /// </summary>
        /// <param name="reqModel">リクエスト情報を格納するのに必要なModel</param>
        internal static void RegistJson(RegistJsonRequestModel reqModel)
        {
            if (reqModel == null)
            {
                throw new ArgumentNullException();
            }
            ValidateBaseRequestParams(reqModel);
            if (string.IsNullOrEmpty(reqModel.ResourcePath) || string.IsNullOrEmpty(reqModel.Content))
            {
                throw new ArgumentException();
            }
            var uriBld = new UriBuilder(reqModel.BaseURL);
            // This path has no extension, unlike the CSV and TXT paths, for example "v1/t1/res".
            var path = string.Format("{0}/{1}/{2}", reqModel.APIVersion, reqModel.TenantID, reqModel.ResourcePath);
            uriBld.Path = path;
            var queryNameValCol = new NameValueCollection();
            if (string.IsNullOrEmpty(reqModel.Date) == false)
            {
                queryNameValCol.Add(Constants.QueryKeyName.JSON.Date, reqModel.Date);
            }
            // The query string is set only when a parameter exists, so an empty "?" is never
            // added.
            if (queryNameValCol.Count != 0)
            {
                uriBld.Query = Functions.ToQueryString(queryNameValCol);
            }
            var restMgr = new RestManager();
            restMgr.AccessCode = reqModel.AccessCode;
            restMgr.ContentType = reqModel.ContentType;
            var proxySetting = new ProxySettings(reqModel.ProxyServer, reqModel.ProxyPort, reqModel.ProxyUserName, reqModel.ProxyPassword);
            // The body is always sent as UTF-8 bytes regardless of ContentType.
            var content = Encoding.UTF8.GetBytes(reqModel.Content);
            var response = restMgr.Put(uriBld.Uri.ToString(), reqModel.Timeout, proxySetting, reqModel.Insecure, content);
            // Any status other than 200 is treated as a failure.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw Functions.CreateErrorException(response);
            }
        }

        /// <summary>
        /// 検算技術データ管理・EDGE利用機能で表される、「リソースデータを登録する機能」
        /// へPUTリクエストを送信し、CSV形式のデータを登録します。
        /// </summary>
        /// <param name="reqModel">リクエスト情報を格納するのに必要なModel</param>
        internal static void RegistCsv(RegistCsvRequestModel reqModel)
        {
            if (reqModel == null)
            {
                throw new ArgumentNullException();
            }
            ValidateBaseRequestParams(reqModel);
            if (string.IsNullOrEmpty(reqModel.ResourcePath) || string.IsNullOrEmpty(reqModel.Content))
            {
                throw new ArgumentException();
            }
            var uriBld = new UriBuilder(reqModel.BaseURL);
            // The CSV extension is appended to the resource, for example "v1/t1/res" with
            // extension "csv" gives "v1/t1/res.csv".
            var path = string.Format("{0}/{1}/{2}.{3}",
                reqModel.APIVersion, reqModel.TenantID, reqModel.ResourcePath, Constants.Extension.CSV);
            uriBld.Path = path;
            var queryNameValCol = new NameValueCollection();
            if (string.IsNullOrEmpty(reqModel.Date) == false)
            {
                queryNameValCol.Add(Constants.QueryKeyName.JSON.Date, reqModel.Date);
            }
            if (reqModel.BodySkip != null)
            {
                queryNameValCol.Add(Constants.QueryKeyName.JSON.Skip, reqModel.BodySkip.Value.ToString());
            }
            if (reqModel.NumConv != null)
            {
                // The boolean is lowercased, so true is sent as "true" rather than "True".
                queryNameValCol.Add(Constants.QueryKeyName.JSON.NumConv, reqModel.NumConv.Value.ToString().ToLower());
            }
            if (queryNameValCol.Count != 0)
            {
                uriBld.Query = Functions.ToQueryString(queryNameValCol);
            }
            var restMgr = new RestManager();
            restMgr.AccessCode = reqModel.AccessCode;
            restMgr.ContentType = reqModel.ContentType;
            var proxySetting = new ProxySettings(reqModel.ProxyServer, reqModel.ProxyPort, reqModel.ProxyUserName, reqModel.ProxyPassword);
            var content = Encoding.UTF8.GetBytes(reqModel.Content);
            var response = restMgr.Put(uriBld.Uri.ToString(), reqModel.Timeout, proxySetting, reqModel.Insecure, content);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw Functions.CreateErrorException(response);
            }
        }

        /// <summary>
        /// 検算技術データ管理・EDGE利用機能で表される、「リソースデータを登録する機能」
        /// へPUTリクエストを送信し、TEXT形式のデータを登録します。
        /// </summary>
        /// <param name="reqModel">リクエスト情報を格納するのに必要なModel</param>
        internal static void RegistTxt(RegistTxtRequestModel reqModel)
        {
            if (reqModel == null)
            {
                throw new ArgumentNullException();
            }
            ValidateBaseRequestParams(reqModel);
            if (string.IsNullOrEmpty(reqModel.ResourcePath) || string.IsNullOrEmpty(reqModel.Content))
            {
                throw new ArgumentException();
            }
            var uriBld = new UriBuilder(reqModel.BaseURL);
            // The resource gets the TXT extension, following the same pattern as CSV.
            var path = string.Format("{0}/{1}/{2}.{3}",
                reqModel.APIVersion, reqModel.TenantID, reqModel.ResourcePath, Constants.Extension.TXT);
            uriBld.Path = path;
            var queryNameValCol = new NameValueCollection();
            if (string.IsNullOrEmpty(reqModel.Date) == false)
            {
                queryNameValCol.Add(Constants.QueryKeyName.JSON.Date, reqModel.Date);
            }
            if (queryNameValCol.Count != 0)
            {
                uriBld.Query = Functions.ToQueryString(queryNameValCol);
            }
            var restMgr = new RestManager();
            restMgr.AccessCode = reqModel.AccessCode;
            restMgr.ContentType = reqModel.ContentType;
            var proxySetting = new ProxySettings(reqModel.ProxyServer, reqModel.ProxyPort, reqModel.ProxyUserName, reqModel.ProxyPassword);
            var content = Encoding.UTF8.GetBytes(reqModel.Content);
            var response = restMgr.Put(uriBld.Uri.ToString(), reqModel.Timeout, proxySetting, reqModel.Insecure, content);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw Functions.CreateErrorException(response);
            }
        }
    }
}
