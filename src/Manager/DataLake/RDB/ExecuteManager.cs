using System;
using System.Collections.Specialized;
using CaoProv.PELVITIA.SYNOTO.Models.DataLake.RDB;

namespace CaoProv.PELVITIA.SYNOTO.Manager.DataLake.RDB
{
    /// <summary>
    /// コマンドの実行を行うクラス
    /// </summary>
    internal class ExecuteManager : ExecuteManagerBase
    {

        /// <summary>
        /// 検算技術データレイク（データソース種別：RDB形式）の最新データを参照するAPI（以下、「本最新データ参照API」という）
        /// へGETリクエストを送信し、JSON形式のデータを取得します。
        /// </summary>
        /// <param name="reqModel">リクエスト情報を格納するのに必要なModel</param>
        /// <param name="restMgr">RESTリクエストを管理するクラス</param>
        /// <returns>GETリクエストの結果であるJSON形式のデータ</returns>
        internal static string ReferenceLatestData(ReferenceLatestDataRequestModel reqModel, RestManager restMgr)
        {

            if (reqModel == null)
            {
                throw new ArgumentNullException();
            }
            // Common fields such as base URL and tenant are checked before any command-specific
            // field.
            ValidateBaseRequestParams(reqModel);
            if (string.IsNullOrEmpty(reqModel.ResourcePath))
            {
                throw new ArgumentException();
            }
            var uriBld = new UriBuilder(reqModel.BaseURL);
            // Path segments follow this order: gp1, API version, API kind, data source kind,
            // tenant, resource path. The data source kind comes from the REST manager, so passing
            // an RDB or NoSQL manager changes the endpoint.
            var path = string.Format("{0}/{1}/{2}/{3}/{4}/{5}",
                Constants.Path.DataLake.gp1, reqModel.APIVersion, Constants.Path.DataLake.apiKind,
                restMgr.DataSourceKind, reqModel.TenantID, reqModel.ResourcePath);
            // Assigning Path replaces any path already present in BaseURL.
            uriBld.Path = path;
            var queryNameValCol = new NameValueCollection();
            // Sorting by date descending and taking the top 1 yields only the newest record.
            queryNameValCol.Add(Constants.QueryKeyName.DataLake.OrderBy, "_date desc");
            queryNameValCol.Add(Constants.QueryKeyName.DataLake.Top, "1");
            uriBld.Query = Functions.ToQueryString(queryNameValCol);
            restMgr.UserID = reqModel.UserID;
            restMgr.Password = reqModel.Password;
            restMgr.APIKey = reqModel.APIKey;
            restMgr.Accept = reqModel.Accept;
            restMgr.Doublequote = reqModel.Doublequote;
            var proxySetting = new ProxySettings(reqModel.ProxyServer, reqModel.ProxyPort, reqModel.ProxyUserName, reqModel.ProxyPassword);
            // Credentials and headers are set on the manager before the call, since Get reads them
            // from it.
            var response = restMgr.Get(uriBld.Uri.ToString(), reqModel.Timeout, proxySetting, reqModel.Insecure);
            // Only 200 counts as success; any other status, including other 2xx codes, becomes an
            // exception.
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                return response.Content;
            }
            throw Functions.CreateErrorException(response);
        }

        /// <summary>
        /// 検算技術データレイク（データソース種別：RDB形式）の過去データを参照するAPI（以下、「本過去データ参照API」）
        /// へGETリクエストを送信し、JSON形式のデータを取得します。
        /// </summary>
        /// <param name="reqModel">リクエスト情報を格納するのに必要なModel</param>
        /// <param name="restMgr">RESTリクエストを管理するクラス</param>
        /// <returns>GETリクエストの結果であるJSON形式のデータ</returns>
        internal static string ReferencePastData(ReferencePastDataRequestModel reqModel, RestManager restMgr)
        {

            if (reqModel == null)
            {
                throw new ArgumentNullException();
            }
            ValidateBaseRequestParams(reqModel);
            // A past-data request needs a date in addition to the resource path.
            if (string.IsNullOrEmpty(reqModel.ResourcePath) || string.IsNullOrEmpty(reqModel.Date))
            {
                throw new ArgumentException();
            }
            var uriBld = new UriBuilder(reqModel.BaseURL);
            var path = string.Format("{0}/{1}/{2}/{3}/{4}/{5}",
                Constants.Path.DataLake.gp1, reqModel.APIVersion, Constants.Path.DataLake.apiKind,
                restMgr.DataSourceKind, reqModel.TenantID, reqModel.ResourcePath);
            uriBld.Path = path;
            var queryNameValCol = new NameValueCollection();
            // The date is inserted without quoting, so it must already be in the form the filter
            // expression expects.
            queryNameValCol.Add(Constants.QueryKeyName.DataLake.Filter, string.Format("_date eq {0}", reqModel.Date));
            uriBld.Query = Functions.ToQueryString(queryNameValCol);
            restMgr.UserID = reqModel.UserID;
            restMgr.Password = reqModel.Password;
            restMgr.APIKey = reqModel.APIKey;
            restMgr.Accept = reqModel.Accept;
            restMgr.Doublequote = reqModel.Doublequote;
            var proxySetting = new ProxySettings(reqModel.ProxyServer, reqModel.ProxyPort, reqModel.ProxyUserName, reqModel.ProxyPassword);
            var response = restMgr.Get(uriBld.Uri.ToString(), reqModel.Timeout, proxySetting, reqModel.Insecure);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                return response.Content;
            }
            throw Functions.CreateErrorException(response);
        }

        /// <summary>
        /// 検算技術データ管理（RDB形式）の蓄積データからデータを抽出するAPI（以下、「本データ抽出API」という）
        /// へGETリクエストを送信し、JSON形式のデータを取得します。
        /// </summary>
        /// <param name="reqModel">リクエスト情報を格納するのに必要なModel</param>
        /// <param name="restMgr">RESTリクエストを管理するクラス</param>
        /// <returns>GETリクエストの結果であるJSON形式のデータ</returns>
        internal static string RetrieveData(RetrieveDataRequestModel reqModel, RestManager restMgr)
        {
            if (reqModel == null)
            {
                throw new ArgumentNullException();
            }
            ValidateBaseRequestParams(reqModel);
            if (string.IsNullOrEmpty(reqModel.ResourcePath))
            {
                throw new ArgumentException();
            }
            var uriBld = new UriBuilder(reqModel.BaseURL);
            var path = string.Format("{0}/{1}/{2}/{3}/{4}/{5}",
                Constants.Path.DataLake.gp1, reqModel.APIVersion, Constants.Path.DataLake.apiKind,
                restMgr.DataSourceKind, reqModel.TenantID, reqModel.ResourcePath);
            uriBld.Path = path;
            var queryNameValCol = new NameValueCollection();
            // Results are always newest first; the caller's filter cannot change this order.
            queryNameValCol.Add(Constants.QueryKeyName.DataLake.OrderBy, "_date desc");
            // Filter, Top and Skip are added only when set; Top 0 or Skip 0 are still sent because
            // only null is skipped.
            if (string.IsNullOrEmpty(reqModel.Filter) == false)
            {
                queryNameValCol.Add(Constants.QueryKeyName.DataLake.Filter, reqModel.Filter);
            }
            if (reqModel.Top != null)
            {
                queryNameValCol.Add(Constants.QueryKeyName.DataLake.Top, reqModel.Top.Value.ToString());
            }
            if (reqModel.Skip != null)
            {
                queryNameValCol.Add(Constants.QueryKeyName.DataLake.Skip, reqModel.Skip.Value.ToString());
            }
            uriBld.Query = Functions.ToQueryString(queryNameValCol);
            restMgr.UserID = reqModel.UserID;
            restMgr.Password = reqModel.Password;
            restMgr.APIKey = reqModel.APIKey;
            restMgr.Accept = reqModel.Accept;
            restMgr.Doublequote = reqModel.Doublequote;
            var proxySetting = new ProxySettings(reqModel.ProxyServer, reqModel.ProxyPort, reqModel.ProxyUserName, reqModel.ProxyPassword);
            var response = restMgr.Get(uriBld.Uri.ToString(), reqModel.Timeout, proxySetting, reqModel.Insecure);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                return response.Content;
            }
            throw Functions.CreateErrorException(response);
        }
    }
}
