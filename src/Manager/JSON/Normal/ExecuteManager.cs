/*
 * Uploads content to the REST service with HTTP PUT in four forms: JSON, CSV, text and binary.
 * Each static method takes the same path. It rejects a null model, runs the shared base checks and
 * requires a resource path and content. It then builds the URL path from API version, tenant ID
 * and resource path, adds optional query parameters and sends through a new RestManager with proxy
 * settings. Nothing is kept between calls, and any response other than 200 OK becomes an exception
 * built by Functions.CreateErrorException.
 */
namespace CaoProv.PELVITIA.SYNOTO.Manager.JSON.Normal
{
    using System;
    using System.Collections.Specialized;
    using System.Net;

    using C = CaoProv.PELVITIA.SYNOTO.Constants;
    using MDL = CaoProv.PELVITIA.SYNOTO.Models.JSON.Normal;

    /// <summary>
    /// Declares only static methods and no fields; ValidateBaseRequestParams is inherited from
    /// ExecuteManagerBase.
    /// </summary>
    internal class ExecuteManager : ExecuteManagerBase
    {
        #region メソッド（インテンシブ型JSON）

        /// <param name="reqModel"></param>
        internal static void RegistJson(MDL.RegistJsonRequestModel reqModel)
        {
            //入力チェック
            if (reqModel == null) { throw new ArgumentNullException(); }
            // The common checks run before the method-specific ones, so a model missing shared
            // settings fails here first.
            ValidateBaseRequestParams(reqModel);
            // An empty string counts the same as null. ResourcePath and Content must both have
            // text, or an ArgumentException with no message is thrown.
            if (string.IsNullOrEmpty(reqModel.ResourcePath)
                || string.IsNullOrEmpty(reqModel.Content))
            {
                throw new ArgumentException();
            }

            //URL設定
            var uriBuilder = new UriBuilder(reqModel.BaseURL);
            // Forms the path as version/tenant/resource: APIVersion "v1", TenantID "t1" and
            // ResourcePath "a/b" give "v1/t1/a/b". Assigning Path replaces any path that BaseURL
            // carried instead of extending it.
            string additionalPath = string.Format("{0}/{1}/{2}",
                reqModel.APIVersion, reqModel.TenantID, reqModel.ResourcePath);
            uriBuilder.Path = additionalPath;

            //QueryString設定
            var query = new NameValueCollection();
            // Date is passed through as given, with no parsing or format check.
            if (!string.IsNullOrEmpty(reqModel.Date))
            {
                query.Add(C.QueryKeyName.JSON.Date, reqModel.Date);
            }
            if (reqModel.Retain != null)
            {
                // Lower-cases the value's text form, so True is sent as "true".
                query.Add(C.QueryKeyName.JSON.Normal.Retain, reqModel.Retain.Value.ToString().ToLower());
            }
            if (!string.IsNullOrEmpty(reqModel.BulkInsert))
            {
                // BulkInsert is forwarded verbatim when it is not empty.
                query.Add(C.QueryKeyName.JSON.Normal.Bulk, reqModel.BulkInsert);
            }
            // Query is assigned only when at least one parameter was added. Otherwise any query
            // already in BaseURL is kept; when it is assigned, that query is replaced.
            if (query.Count != 0)
            {
                uriBuilder.Query = Functions.ToQueryString(query);
            }

            //通信（REST）
            var restMgr = new RestManager();
            // Each call builds its own RestManager, so the access code and content type of one
            // request never carry over to another.
            restMgr.AccessCode = reqModel.AccessCode;
            restMgr.ContentType = reqModel.ContentType;
            var ps = new ProxySettings(
                reqModel.ProxyServer,
                reqModel.ProxyPort,
                reqModel.ProxyUserName,
                reqModel.ProxyPassword);

            // Encodes the text as UTF-8; Encoding.UTF8.GetBytes emits no byte order mark.
            byte[] data = System.Text.Encoding.UTF8.GetBytes(reqModel.Content);
            // The full URI string, query included, goes to Put with the timeout, the proxy
            // settings and the Insecure flag. The response is then judged by its status code
            // alone.
            Response res = restMgr.Put(
                uriBuilder.Uri.ToString(),
                reqModel.Timeout,
                ps,
                reqModel.Insecure,
                data);

            //エラー処理
            if (res.StatusCode != HttpStatusCode.OK)
            {
                // Any status other than exactly 200 OK, including other success codes such as 201
                // or 204, becomes the exception built from the response.
                throw Functions.CreateErrorException(res);
            }
        }

        #endregion

        #region メソッド（インテンシブ型CSV）

        /// <param name="reqModel"></param>
        internal static void RegistCsv(MDL.RegistCsvRequestModel reqModel)
        {
            //入力チェック
            if (reqModel == null) { throw new ArgumentNullException(); }
            ValidateBaseRequestParams(reqModel);
            if (string.IsNullOrEmpty(reqModel.ResourcePath)
                || string.IsNullOrEmpty(reqModel.Content))
            {
                throw new ArgumentException();
            }

            //URL設定
            var uriBuilder = new UriBuilder(reqModel.BaseURL);
            // Same layout as the JSON path with the CSV extension appended, giving "v1/t1/a/b."
            // followed by C.Extension.CSV.
            string additionalPath =
                string.Format("{0}/{1}/{2}.{3}",
                    reqModel.APIVersion,
                    reqModel.TenantID,
                    reqModel.ResourcePath,
                    C.Extension.CSV);
            uriBuilder.Path = additionalPath;

            //QueryString設定
            var query = new NameValueCollection();
            if (!string.IsNullOrEmpty(reqModel.Date))
            {
                query.Add(C.QueryKeyName.JSON.Date, reqModel.Date);
            }
            if (reqModel.Retain != null)
            {
                query.Add(C.QueryKeyName.JSON.Normal.Retain, reqModel.Retain.Value.ToString().ToLower());
            }
            // BodySkip's text form is sent unchanged, without the lower-casing used for Retain and
            // NumConv.
            if (reqModel.BodySkip != null)
            {
                query.Add(C.QueryKeyName.JSON.Skip, reqModel.BodySkip.Value.ToString());
            }
            if (reqModel.NumConv != null)
            {
                // NumConv is lower-cased in the same way as Retain.
                query.Add(C.QueryKeyName.JSON.NumConv, reqModel.NumConv.Value.ToString().ToLower());
            }
            if (query.Count != 0)
            {
                uriBuilder.Query = Functions.ToQueryString(query);
            }

            //通信（REST）
            var restMgr = new RestManager();
            restMgr.AccessCode = reqModel.AccessCode;
            restMgr.ContentType = reqModel.ContentType;
            var ps = new ProxySettings(
                reqModel.ProxyServer,
                reqModel.ProxyPort,
                reqModel.ProxyUserName,
                reqModel.ProxyPassword);
            // CSV text is sent as UTF-8 bytes, just as JSON is.
            byte[] data = System.Text.Encoding.UTF8.GetBytes(reqModel.Content);
            Response res = restMgr.Put(
                uriBuilder.Uri.ToString(),
                reqModel.Timeout,
                ps,
                reqModel.Insecure,
                data);

            //エラー処理
            if (res.StatusCode != HttpStatusCode.OK)
            {
                throw Functions.CreateErrorException(res);
            }
        }

        #endregion

        #region メソッド（インテンシブ型TXT）

        /// <param name="reqModel"></param>
        internal static void RegistTxt(MDL.RegistTxtRequestModel reqModel)
        {
            //入力チェック
            if (reqModel == null) { throw new ArgumentNullException(); }
            ValidateBaseRequestParams(reqModel);
            if (string.IsNullOrEmpty(reqModel.ResourcePath)
                || string.IsNullOrEmpty(reqModel.Content))
            {
                throw new ArgumentException();
            }

            //URL設定
            var uriBuilder = new UriBuilder(reqModel.BaseURL);
            // Text uploads use the TXT extension and accept only Date and Retain as query
            // parameters.
            string additionalPath =
                string.Format("{0}/{1}/{2}.{3}",
                    reqModel.APIVersion,
                    reqModel.TenantID,
                    reqModel.ResourcePath,
                    C.Extension.TXT);
            uriBuilder.Path = additionalPath;
            
            //QueryString設定
            var query = new NameValueCollection();
            if (!string.IsNullOrEmpty(reqModel.Date))
            {
                query.Add(C.QueryKeyName.JSON.Date, reqModel.Date);
            }
            if (reqModel.Retain != null)
            {
                query.Add(C.QueryKeyName.JSON.Normal.Retain, reqModel.Retain.Value.ToString().ToLower());
            }
            if (query.Count != 0)
            {
                uriBuilder.Query = Functions.ToQueryString(query);
            }

            //通信（REST）
            var restMgr = new RestManager();
            restMgr.AccessCode = reqModel.AccessCode;
            restMgr.ContentType = reqModel.ContentType;
            var ps = new ProxySettings(
                reqModel.ProxyServer,
                reqModel.ProxyPort,
                reqModel.ProxyUserName,
                reqModel.ProxyPassword);
            byte[] data = System.Text.Encoding.UTF8.GetBytes(reqModel.Content);
            Response res = restMgr.Put(
                uriBuilder.Uri.ToString(),
                reqModel.Timeout,
                ps,
                reqModel.Insecure,
                data);

            //エラー処理
            if (res.StatusCode != HttpStatusCode.OK)
            {
                throw Functions.CreateErrorException(res);
            }
        }

        #endregion

        #region メソッド（非インテンシブ型BIN）

        /// <param name="reqModel"></param>
        internal static void RegistBin(MDL.RegistBinRequestModel reqModel)
        {
            //入力チェック
            if (reqModel == null) { throw new ArgumentNullException(); }
            ValidateBaseRequestParams(reqModel);
            // Binary uploads also require a non-empty MimeType. Content here is a byte array, so a
            // null or zero-length array is rejected.
            if (string.IsNullOrEmpty(reqModel.ResourcePath)
                || string.IsNullOrEmpty(reqModel.MimeType)
                || ((reqModel.Content == null) || (reqModel.Content.Length == 0)))
            {
                throw new ArgumentException();
            }

            //URL設定
            var uriBuilder = new UriBuilder(reqModel.BaseURL);
            string additionalPath =
                string.Format("{0}/{1}/{2}.{3}",
                    reqModel.APIVersion,
                    reqModel.TenantID,
                    reqModel.ResourcePath,
                    C.Extension.BIN);
            // An optional compression suffix is added after the BIN extension. With Compression
            // "gz" the path ends in the BIN extension followed by ".gz"; with none, it ends at the
            // BIN extension.
            if (!string.IsNullOrEmpty(reqModel.Compression))
            {
                additionalPath += string.Format(".{0}", reqModel.Compression);
            }
            uriBuilder.Path = additionalPath;

            //QueryString設定
            var query = new NameValueCollection();
            if (!string.IsNullOrEmpty(reqModel.Date))
            {
                query.Add(C.QueryKeyName.JSON.Date, reqModel.Date);
            }
            if (reqModel.Retain != null)
            {
                query.Add(C.QueryKeyName.JSON.Normal.Retain, reqModel.Retain.Value.ToString().ToLower());
            }
            if (query.Count != 0)
            {
                uriBuilder.Query = Functions.ToQueryString(query);
            }

            //通信（REST）
            var restMgr = new RestManager();
            restMgr.AccessCode = reqModel.AccessCode;
            restMgr.ContentType = reqModel.ContentType;
            var ps = new ProxySettings(
                reqModel.ProxyServer,
                reqModel.ProxyPort,
                reqModel.ProxyUserName,
                reqModel.ProxyPassword);
            // Sends the caller's byte array as it is, with no text encoding step.
            Response res = restMgr.Put(
                uriBuilder.Uri.ToString(),
                reqModel.Timeout,
                ps,
                reqModel.Insecure,
                reqModel.Content);

            //エラー処理
            if (res.StatusCode != HttpStatusCode.OK)
            {
                throw Functions.CreateErrorException(res);
            }
        }

        #endregion
    }
}
