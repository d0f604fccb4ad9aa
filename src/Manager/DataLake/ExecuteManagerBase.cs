/*
 * Performs data lake operations on one resource: register with POST (expects 201), count with GET
 * (expects 200 and an integer body), update with PUT (expects 204) and delete with DELETE (expects
 * 204). Each method validates the model, then builds the same path
 * gp1/APIVersion/apiKind/DataSourceKind/TenantID/ResourcePath. DataSourceKind comes from the
 * restMgr passed in, so the caller chooses the data model by choosing the manager subclass. Each
 * method writes credentials onto that restMgr before sending, which makes the manager hold the
 * state of the last call. Any unexpected status is turned into an exception by
 * Functions.CreateErrorException.
 */
using System;
using System.Text;
using System.Net;
using CaoProv.PELVITIA.SYNOTO;
using CaoProv.PELVITIA.SYNOTO.Models;
using CaoProv.PELVITIA.SYNOTO.Models.DataLake;
using CaoProv.PELVITIA.SYNOTO.Models.JSON.EDGE;

namespace CaoProv.PELVITIA.SYNOTO.Manager.DataLake
{
    internal abstract class ExecuteManagerBase
    {
        // ※note:JSONのData属性に出力をリクエストボディに含めて実行
        internal static void RegistJson(RegistJSONRequestModel reqModel, RestManagerBase restMgr)
        {
            // A null model is rejected before validation, because ValidateBaseRequestParams reads
            // the model's fields without a null check.
            if (reqModel == null)
            {
                throw new ArgumentNullException();
            }
            ValidateBaseRequestParams(reqModel);
            // Registering needs both a resource path and a body, and an empty string counts as
            // missing.
            if (string.IsNullOrEmpty(reqModel.ResourcePath) || string.IsNullOrEmpty(reqModel.Content))
            {
                throw new ArgumentException();
            }

            #region  URLの作成

            // Assigning Path below replaces any path already in BaseURL, while the scheme, host
            // and port are kept.
            UriBuilder builder = new UriBuilder(reqModel.BaseURL);
            // For example, with APIVersion "v1", TenantID "t1" and ResourcePath "dev/a", the path
            // becomes gp1/v1/apiKind/kind/t1/dev/a, using the constants and the manager's
            // DataSourceKind.
            string path = string.Format("{0}/{1}/{2}/{3}/{4}/{5}",
                Constants.Path.DataLake.gp1,          // v3   APIのパス
                reqModel.APIVersion,                   // APIバージョン
                Constants.Path.DataLake.apiKind,      // データレイク：noSQL/iotdata
                restMgr.DataSourceKind,               // データレイク：noSQLモマデル/noqueryモデル
                reqModel.TenantID,                    // リソースエンドポイント
                reqModel.ResourcePath);                // リソースパス（オプションから取得済）
            builder.Path = path;

            // The query collection starts empty and receives only the options that are set.
            var query = new System.Collections.Specialized.NameValueCollection();

            // 一括挿入フラグ
            if (reqModel.BulkInsert != null)
            {
                // bool.ToString gives "True" or "False", so the value is lowered to "true" or
                // "false". When BulkInsert is null, the key is left out entirely.
                query.Add(Constants.QueryKeyName.DataLake.Bulk, reqModel.BulkInsert.Value.ToString().ToLower());
            }

            // Query is assigned only when there is something in it, so the URL carries no query
            // part when BulkInsert is unset.
            if (query.Count != 0)
            {
                builder.Query = Functions.ToQueryString(query);
            }

            // These values stay on restMgr after the call, and the next method given the same
            // manager overwrites them.
            restMgr.UserID = reqModel.UserID;
            restMgr.Password = reqModel.Password;
            restMgr.APIKey = reqModel.APIKey;
            restMgr.ContentType = reqModel.ContentType;

            ProxySettings proxySettings = new ProxySettings(reqModel.ProxyServer, reqModel.ProxyPort, reqModel.ProxyUserName, reqModel.ProxyPassword);
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(reqModel.Content);
            // The content is sent as UTF-8 bytes with the JSON content type from the model.
            Response tmpRsp = restMgr.Post(builder.Uri.ToString(), reqModel.Timeout, proxySettings, reqModel.Insecure, bytes);
            
            #endregion

            #region リクエスト送信
            // Only 201 counts as success, so a 200 or 204 reply from the server is treated as an
            // error.
            if (tmpRsp.StatusCode != HttpStatusCode.Created)
            {
                // ステータスコードが 201 Created ではない場合は、エラーレスポンス
                throw Functions.CreateErrorException(tmpRsp);
            }
            #endregion
        }


        // データ件数を取得する
        internal static int RetrieveDataCount(RetrieveDataCountRequestModel reqModel, RestManagerBase restMgr)
        {
            // Same null-then-fields order as RegistJson, but only ResourcePath is required because
            // a GET carries no body.
            if (reqModel == null)
            {
                throw new ArgumentNullException();
            }
            ValidateBaseRequestParams(reqModel);
            // An empty resource path is rejected even though the filter is optional.
            if (string.IsNullOrEmpty(reqModel.ResourcePath))
            {
                throw new ArgumentException();
            }

            #region URLの作成
            UriBuilder builder = new UriBuilder(reqModel.BaseURL);

            string path = string.Format("{0}/{1}/{2}/{3}/{4}/{5}",
                Constants.Path.DataLake.gp1,          // v3   APIのパス
                reqModel.APIVersion,                   // APIバージョン
                Constants.Path.DataLake.apiKind,      // データレイク：noSQL/iotdata
                restMgr.DataSourceKind,               // データレイク：noSQLモデル/noqueryモデル
                reqModel.TenantID,                    // リソースエンドポイント
                reqModel.ResourcePath);                // リソースパス（オプションから取得済）
            builder.Path = path;

            // クエリストリングの作成
            var query = new System.Collections.Specialized.NameValueCollection();

            // The count flag is always sent as "true", which is what makes the reply a number
            // instead of records.
            query.Add(Constants.QueryKeyName.DataLake.Count, "true");
            // The filter is added only when it is non-empty, so an unset filter counts every
            // record of the resource.
            if (!string.IsNullOrEmpty(reqModel.Filter))
            {
                query.Add(Constants.QueryKeyName.DataLake.Filter, reqModel.Filter);
            }
            // Query is always assigned here because it always holds at least the count key.
            builder.Query = Functions.ToQueryString(query);

            restMgr.UserID = reqModel.UserID;
            restMgr.Password = reqModel.Password;
            // ContentType is not assigned for this GET, so restMgr keeps whatever value it already
            // holds.
            restMgr.APIKey = reqModel.APIKey;

            ProxySettings proxySettings = new ProxySettings(reqModel.ProxyServer, reqModel.ProxyPort, reqModel.ProxyUserName, reqModel.ProxyPassword);
            // The request is sent with GET and no body.
            Response tmpRsp = restMgr.Get(builder.Uri.ToString(), reqModel.Timeout, proxySettings, reqModel.Insecure);
            #endregion

            #region レスポンスのチェック
            // The body is parsed as a decimal integer. For example, a body of "42" returns 42, and
            // a non-numeric body makes Convert throw.
            if (tmpRsp.StatusCode == HttpStatusCode.OK)
            {
                return Convert.ToInt32(tmpRsp.Content);
            }
            else
            {
                // Any status other than 200 becomes an error exception, and its body is not
                // parsed.
                throw Functions.CreateErrorException(tmpRsp);
            }
            #endregion
        }

        // JSONのデータを更新
        internal static void UpdateData(UpdateDataRequestModel reqModel, RestManagerBase restMgr)
        {
            // Rejects a null model before the fields are read.
            if (reqModel == null)
            {
                throw new ArgumentNullException();
            }
            ValidateBaseRequestParams(reqModel);
            // An update needs both the resource path and the new content.
            if (string.IsNullOrEmpty(reqModel.ResourcePath) || string.IsNullOrEmpty(reqModel.Content))
            {
                throw new ArgumentException();
            }

            #region URLの作成
            UriBuilder builder = new UriBuilder(reqModel.BaseURL);

            string path = string.Format("{0}/{1}/{2}/{3}/{4}/{5}",
                Constants.Path.DataLake.gp1,          // v3   APIのパス
                reqModel.APIVersion,                   // APIバージョン
                Constants.Path.DataLake.apiKind,      // データレイク：noSQL/iotdata
                restMgr.DataSourceKind,               // データレイク：noSQLモデル/noqueryモデル
                reqModel.TenantID,                    // リソースエンドポイント
                reqModel.ResourcePath);                // リソースパス（オプションから取得済）
            builder.Path = path;

            restMgr.UserID = reqModel.UserID;
            restMgr.Password = reqModel.Password;
            restMgr.APIKey = reqModel.APIKey;
            restMgr.ContentType = reqModel.ContentType;

            ProxySettings proxySettings = new ProxySettings(reqModel.ProxyServer, reqModel.ProxyPort, reqModel.ProxyUserName, reqModel.ProxyPassword);
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(reqModel.Content);
            // The content is sent as UTF-8 bytes with PUT to the same resource path that
            // registration uses.
            Response tmpRsp = restMgr.Put(builder.Uri.ToString(), reqModel.Timeout, proxySettings, reqModel.Insecure, bytes);
            #endregion

            #region リクエスト送信
            // Only 204 counts as success, so an update that answers 200 with a body is reported as
            // an error.
            if (tmpRsp.StatusCode != HttpStatusCode.NoContent)
            {
                // ステータスコードが 204 No Content ではない場合は、エラーレスポンス
                throw Functions.CreateErrorException(tmpRsp);
            }
            #endregion
        }


        /// <summary>
        /// Filter is mandatory here, unlike in RetrieveDataCount, so a delete request always
        /// carries a filter query and never targets the bare resource path.
        /// </summary>
        internal static void DeleteData(DeleteDataRequestModel reqModel, RestManagerBase restMgr)
        {
            if (reqModel == null)
            {
                throw new ArgumentNullException();
            }
            ValidateBaseRequestParams(reqModel);
            // An empty filter stops the call here, before any URL is built.
            if (string.IsNullOrEmpty(reqModel.ResourcePath) || string.IsNullOrEmpty(reqModel.Filter))
            {         
                throw new ArgumentException();
            }

            #region URLの作成
            UriBuilder builder = new UriBuilder(reqModel.BaseURL);

            string path = string.Format("{0}/{1}/{2}/{3}/{4}/{5}",
                Constants.Path.DataLake.gp1,          // v3   APIのパス 
                reqModel.APIVersion,                  // APIバージョン
                Constants.Path.DataLake.apiKind,      // データレイク：noSQL/iotdata
                restMgr.DataSourceKind,               // データレイク：noSQLモデル/noqueryモデル
                reqModel.TenantID,                    // リソースエンドポイント
                reqModel.ResourcePath);                // リソースパス（オプションから取得済）
            builder.Path = path;

            // クエリストリングの作成
            var query = new System.Collections.Specialized.NameValueCollection();
            // The filter is the only query key, so the URL has exactly one query parameter.
            query.Add(Constants.QueryKeyName.DataLake.Filter, reqModel.Filter);
            builder.Query = Functions.ToQueryString(query);

            restMgr.UserID = reqModel.UserID;
            restMgr.Password = reqModel.Password;
            restMgr.APIKey = reqModel.APIKey;

            ProxySettings proxySettings = new ProxySettings(reqModel.ProxyServer, reqModel.ProxyPort, reqModel.ProxyUserName, reqModel.ProxyPassword);
            // DELETE is sent with no body, so the filter in the query selects what is removed.
            Response tmpRsp = restMgr.Delete(builder.Uri.ToString(), reqModel.Timeout, proxySettings, reqModel.Insecure);
            #endregion

            #region リクエスト送信
            // Only 204 counts as a successful delete.
            if (tmpRsp.StatusCode != HttpStatusCode.NoContent)
            {
                // ステータスコードが 204 No Content ではない場合は、エラーレスポンス
                throw Functions.CreateErrorException(tmpRsp);
            }
            #endregion
        }

        /// <summary>
        /// Requires six connection fields, including APIKey, and throws ArgumentException on the
        /// first empty one. It is protected so that derived managers can run the same check, and it
        /// assumes a non-null model.
        /// </summary>
        protected static void ValidateBaseRequestParams(BaseRequestModel reqModel)
        {
            if (string.IsNullOrEmpty(reqModel.BaseURL) ||
                string.IsNullOrEmpty(reqModel.APIVersion) ||
                string.IsNullOrEmpty(reqModel.TenantID) ||
                string.IsNullOrEmpty(reqModel.UserID) ||
                string.IsNullOrEmpty(reqModel.Password) ||
                string.IsNullOrEmpty(reqModel.APIKey))
            {
                throw new ArgumentException();
            }
        }
    }
}
