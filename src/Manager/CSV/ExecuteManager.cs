/*
 * Registers CSV data through one POST request. RegistCsv checks the request model, builds the path
 * apiName/APIVersion/TenantID/gp1/TableID on the base URL, copies credentials and header options
 * onto a RestManager, and sends the content as UTF-8 bytes. Only a 200 OK reply counts as success,
 * and any other status is turned into an exception by Functions.CreateErrorException.
 */
using System;
using System.Text;
using System.Net;
using CaoProv.PELVITIA.SYNOTO;
using CaoProv.PELVITIA.SYNOTO.Models.CSV;

namespace CaoProv.PELVITIA.SYNOTO.Manager.CSV
{
    internal class ExecuteManager
    {
        // CSVデータをリクエストボディに含めて登録
        internal static void RegistCsv(RegistCsvRequestModel reqModel)
        {
            // The checks run in a fixed order: a null model gives ArgumentNullException, then the
            // shared base fields are checked, then TableID and Content. Any empty value gives an
            // ArgumentException with no message, so no request is sent.
            if (reqModel == null)
            {
                throw new ArgumentNullException();
            }
            ValidateBaseRequestParams(reqModel);
            if (string.IsNullOrEmpty(reqModel.TableID) || string.IsNullOrEmpty(reqModel.Content))
            {
                throw new ArgumentException();
            }

            #region URLの作成
            UriBuilder builder = new UriBuilder(reqModel.BaseURL);

            string path = string.Format("{0}/{1}/{2}/{3}/{4}",
                Constants.Path.CSV.apiName,           // APIの名称
                reqModel.APIVersion,                  // APIバージョン
                reqModel.TenantID,                    // リソースエンドポイント
                Constants.Path.CSV.gp1,               // APIのパス
                reqModel.TableID);                    // テーブルID
            builder.Path = path;

            RestManager restMgr = new RestManager();
            restMgr.UserName = reqModel.UserName;
            restMgr.Password = reqModel.Password;
            restMgr.ContentType = reqModel.ContentType;
            restMgr.Date = reqModel.Date;
            restMgr.FormatCheck = reqModel.FormatCheck;
            restMgr.DataHeader = reqModel.DataHeader;
            restMgr.Option1 = reqModel.Option1;
            restMgr.Option2 = reqModel.Option2;
            restMgr.Option3 = reqModel.Option3;

            // The proxy fields are passed through as given, and RestManager decides how an empty
            // server is handled.
            ProxySettings proxySettings = new ProxySettings(reqModel.ProxyServer, reqModel.ProxyPort, reqModel.ProxyUserName, reqModel.ProxyPassword);
            // The CSV text is always encoded as UTF-8, whatever charset the content type might
            // suggest.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(reqModel.Content);
            Response tmpRsp = restMgr.Post(builder.Uri.ToString(), reqModel.Timeout, proxySettings, reqModel.Insecure, bytes);
            #endregion

            #region リクエスト送信
            // Only 200 counts as success, so other 2xx codes such as 201 or 204 also raise the
            // error exception.
            if (tmpRsp.StatusCode != HttpStatusCode.OK)
            {
                // ステータスコードが 200 OK ではない場合は、エラーレスポンス
                throw Functions.CreateErrorException(tmpRsp);
            }
            #endregion
        }

        /// <summary>
        /// Requires all five connection fields to be non-empty and throws ArgumentException on the
        /// first gap. It does not check reqModel for null, so callers must do that first.
        /// </summary>
        private static void ValidateBaseRequestParams(BaseRequestModel reqModel)
        {
            if (string.IsNullOrEmpty(reqModel.BaseURL) ||
                string.IsNullOrEmpty(reqModel.APIVersion) ||
                string.IsNullOrEmpty(reqModel.TenantID) ||
                string.IsNullOrEmpty(reqModel.UserName) ||
                string.IsNullOrEmpty(reqModel.Password))
            {
                throw new ArgumentException();
            }
        }
    }
}
