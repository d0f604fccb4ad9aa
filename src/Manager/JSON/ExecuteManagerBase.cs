/*
 * Sends a request with any HTTP method through a RestManagerBase and returns the raw reply. Fetch
 * validates the model and builds APIVersion/TenantID/AdditionalPath on the base URL. It adds the
 * model's query, sets AccessCode and ContentType on the manager, and copies status, headers and
 * content into a FetchResponseModel. The status code is not checked here, so error statuses reach
 * the caller as ordinary values.
 */
using System;
using CaoProv.PELVITIA.SYNOTO;
using CaoProv.PELVITIA.SYNOTO.Models;
using CaoProv.PELVITIA.SYNOTO.Models.JSON;
using CaoProv.PELVITIA.SYNOTO.Models.JSON.EDGE;

namespace CaoProv.PELVITIA.SYNOTO.Manager.JSON
{
    internal abstract class ExecuteManagerBase
    {
        // 共用モデルのGET、POST、PUT、DELETEメソッド用のリクエスト処理
        internal static FetchResponseModel Fetch(FetchRequestModel reqModel, RestManagerBase restMgr)
        {
            // A null model is rejected first, because validation reads its fields without a null
            // check.
            if (reqModel == null)
            {
                throw new ArgumentNullException();
            }
            ValidateBaseRequestParams(reqModel);
            // AdditionalPath and Method are required, while Content may be null, in which case no
            // body is sent.
            if (string.IsNullOrEmpty(reqModel.AdditionalPath) || string.IsNullOrEmpty(reqModel.Method))
            {
                throw new ArgumentException();
            }

            #region  URLの作成
            // Setting Path replaces any path in BaseURL. For example, "v1", "t1" and "a/b" give
            // the path v1/t1/a/b on BaseURL's host.
            UriBuilder builder = new UriBuilder(reqModel.BaseURL);

            // URLを作成
            string path = string.Format("{0}/{1}/{2}",
                reqModel.APIVersion,                   // APIバージョン
                reqModel.TenantID,                    // リソースエンドポイント
                reqModel.AdditionalPath);    
            builder.Path = path;

            // クエリストリングの作成
            if (reqModel.Query != null && reqModel.Query.Count != 0)
            {
                // A null or empty Query leaves the URL without a query part.
                builder.Query = Functions.ToQueryString(reqModel.Query);
            }

            // その他のパラメータを設定
            restMgr.AccessCode = reqModel.AccessCode;
            restMgr.ContentType = reqModel.ContentType;

            // Proxy情報を設定
            ProxySettings proxySettings = new ProxySettings(reqModel.ProxyServer, reqModel.ProxyPort, reqModel.ProxyUserName, reqModel.ProxyPassword);

            // GET、POST、PUT、DELETEメソッドの共通リクエスト送信処理
            Response tmpRsp = restMgr.Fetch(builder.Uri.ToString(), reqModel.Timeout, proxySettings, reqModel.Insecure, reqModel.Method, reqModel.Content);

            // レスポンスをそのまま返却
            FetchResponseModel retVal = new FetchResponseModel();
            // No status check is made here, so a 404 comes back as StatusCode 404 with its body.
            retVal.StatusCode = tmpRsp.StatusCode;
            retVal.Headers = tmpRsp.Headers;
            retVal.Content = tmpRsp.Content;
            return retVal;

            #endregion
        }

        /// <summary>
        /// Checks the four fields that every JSON request needs, with AccessCode used in place of a
        /// user name and password. It assumes a non-null model.
        /// </summary>
        protected static void ValidateBaseRequestParams(BaseRequestModel reqModel)
        {
            if (string.IsNullOrEmpty(reqModel.BaseURL) ||
                string.IsNullOrEmpty(reqModel.APIVersion) ||
                string.IsNullOrEmpty(reqModel.TenantID) ||
                string.IsNullOrEmpty(reqModel.AccessCode))
            {
                throw new ArgumentException();
            }
        }
    }
}
