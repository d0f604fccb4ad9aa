/*
 * Sends one HTTP request for the DataLake RDB API and packs the reply into a Response. Fetch holds
 * the controller-wide lock for the whole exchange, because it writes the shared static certificate
 * setting before sending. It sets the proxy, the headers inherited from the base class, an
 * optional Authorization header, the API key and the Accept and double-quote headers. It then
 * writes the body and reads the status, headers and text. Error replies that carry a response are
 * returned the same way as successes, so callers inspect StatusCode rather than catch an
 * exception.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using CaoProv.PELVITIA.SYNOTO.Error;

namespace CaoProv.PELVITIA.SYNOTO.Manager.DataLake.RDB
{
    internal class RestManager : RestManagerBase
    {
        /// <summary>
        /// 要求データ形式(JSONのみ)
        /// </summary>
        internal string Accept { get; set; }

        /// <summary>
        /// doublequote指定
        /// </summary>
        internal bool? Doublequote { get; set; }

        /// <summary>
        /// SQLのための固有文字列を返す
        /// </summary>
        internal override string DataSourceKind
        {
            get
            {
                return Constants.Path.DataLake.RDB.dataSourceKind;
            }
        }

        /// <summary>
        /// 既定のコンストラクタ
        /// </summary>
        internal RestManager()
        {
        }

        /// <summary>
        /// サーバーと通信を行う。
        /// </summary>
        /// <param name="requestUri">要求先のURI</param>
        /// <param name="timeout">タイムアウト</param>
        /// <param name="proxySettings">ProxySettings</param>
        /// <param name="insecure">HTTPS通信で証明書の検証を行うか</param>
        /// <param name="method">HTTPメソッド</param>
        /// <param name="content">ContentTypeによっては任意になるパラメータ</param>
        /// <returns>レスポンス</returns>
        internal override Response Fetch(string requestUri, int timeout, ProxySettings proxySettings, bool insecure, string method, byte[] content = null)
        {
            // Serialises every Fetch that uses this lock object, so the static CallbackInsecure
            // value cannot change between setting it and the request using it.
            lock (CaoManagedProvController.LockObject)
            {
                // insecure設定は、処理ごとに設定を上書きしないと、古い設定のままになってしまう可能性がある
                CaoManagedProvController.CallbackInsecure = insecure;

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestUri);
                // With no proxy server configured, the system proxy settings are used.
                if (string.IsNullOrWhiteSpace(proxySettings.Server))
                {
                    //初期値は、プロキシが設定されていないのでIEの設定を参照する
                    request.Proxy = WebRequest.GetSystemWebProxy();
                }
                else
                {
                    string proxyString = "http://" + proxySettings.Server + ":";
                    // The default proxy port constant is replaced by ProxyPortSet, so the proxy
                    // URI always contains an explicit port.
                    if (proxySettings.Port != Constants.DefaultValue.Controller.ProxyPort)
                    {
                        proxyString += proxySettings.Port.ToString();
                    }
                    else
                    {
                        proxyString += Constants.DefaultValue.Controller.ProxyPortSet.ToString();
                    }

                    proxyString += "/";
                    request.Proxy = new WebProxy(proxyString);
                    // Credentials are attached only when a user name is given; the password may
                    // still be empty.
                    if (!string.IsNullOrWhiteSpace(proxySettings.UserName))
                    {
                        request.Proxy.Credentials = new NetworkCredential(proxySettings.UserName, proxySettings.Password);
                    }
                }
                // HttpWebRequest.Timeout is in milliseconds and applies to GetRequestStream and
                // GetResponse.
                request.Timeout = timeout;
                request.Method = method;

                // 環境固有のヘッダ
                if (Headers != null && Headers.Count > 0)
                {
                    foreach (var key in Headers.AllKeys)
                    {
                        var value = Headers[key];
                        request.Headers.Add(key, value);
                    }
                }

                // Authorization is added only when both the user ID and the password are
                // non-empty; the header holds the configured scheme followed by the encoded pair.
                if (!string.IsNullOrEmpty(UserID) && !string.IsNullOrEmpty(Password))
                {
                    request.PreAuthenticate = true;
                    request.Headers.Add(Constants.HeaderKey.authorization, string.Format("{0} {1}", Constants.HeaderValue.DataLake.authorization, AuthorizationManager.Base64Encode(UserID, Password)));
                }

                if (!string.IsNullOrEmpty(ContentType))
                {
                    request.ContentType = ContentType;
                }
                
                int contentLength = 0;
                if (content != null)
                {
                    contentLength = content.Length;
                }
                // ContentLength is always set, to 0 when there is no body; a 12-byte payload gives
                // 12.
                request.ContentLength = contentLength;

                request.Headers.Add(Constants.HeaderKey.DataLake.xApiKey, APIKey);

                // Accept
                if (!string.IsNullOrWhiteSpace(Accept))
                {
                    request.Accept = Accept;
                }

                // x-doublequote
                if (Doublequote != null)
                {
                    // bool.ToString gives "True" or "False", which is lower-cased here to "true"
                    // or "false".
                    request.Headers.Add(Constants.HeaderKey.DataLake.RDB.xDoublequote, Doublequote.Value.ToString().ToLower());
                }

                // All headers are set before this point because HttpWebRequest rejects header
                // changes once the request stream has been opened; an empty array sends no body.
                if (content != null && content.Length > 0)
                {
                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(content, 0, content.Length);
                        stream.Flush();
                        stream.Close();
                    }
                }

                try
                {
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        Response result = new Response();
                    
                        result.StatusCode = response.StatusCode;
                        result.Headers = response.Headers;

                        // The body is decoded with the charset that Content-Type names, or UTF-8
                        // when none is given.
                        using (Stream stream = response.GetResponseStream())
                        using (StreamReader reader = new StreamReader(stream, Response.GetEncoding(response.ContentType)))
                        {
                            string responseText = reader.ReadToEnd();
                            // An empty body leaves Content unassigned rather than setting it to an
                            // empty string.
                            if (!string.IsNullOrEmpty(responseText))
                            {
                                result.Content = responseText;
                            }
                        }
                        return result;
                    }
                }
                catch (WebException ex)
                {
                    // A SynotoException wrapped in the WebException is rethrown on its own, so
                    // callers see the provider's own error type.
                    if (ex.InnerException is SynotoException)
                    {
                        // WebExceptionにラップされていたら、中を取り出して上位に投げる。
                        throw (SynotoException)ex.InnerException;
                    }

                    // エラー応答の場合も、レスポンスの内容を結果として返す
                    else if (ex.Response != null)
                    {
                        using (HttpWebResponse response = (HttpWebResponse)ex.Response)
                        {
                            Response result = new Response();

                            result.StatusCode = response.StatusCode;
                            result.Headers = response.Headers;

                            using (Stream stream = response.GetResponseStream())
                            using (StreamReader reader = new StreamReader(stream, Response.GetEncoding(response.ContentType)))
                            {
                                string responseText = reader.ReadToEnd();
                                if (!string.IsNullOrEmpty(responseText))
                                {
                                    result.Content = responseText;
                                }
                            }
                            return result;
                        }
                    }

                    // Failures without a response, such as timeouts or name resolution errors,
                    // propagate to the caller.
                    throw ex;
                }
            }
        }
    }
}
