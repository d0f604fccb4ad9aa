/*
 * Sends one HTTP request with HttpWebRequest and turns the reply into a Response, including
 * replies that carry an error status. The whole exchange runs under
 * CaoManagedProvController.LockObject, so requests from code that takes this lock run one at a
 * time. The controller-wide CallbackInsecure flag therefore keeps this request's value until the
 * request finishes. Headers, AccessCode and ContentType come from RestManagerBase and must be set
 * before Fetch is called. Transport failures are rethrown, while certificate errors wrapped as
 * SynotoException are unwrapped first.
 */
using System.Net;
using System.IO;
using System.Text;

using CaoProv.PELVITIA.SYNOTO;
using CaoProv.PELVITIA.SYNOTO.Error;

namespace CaoProv.PELVITIA.SYNOTO.Manager.JSON.EDGE
{
    internal class RestManager : RestManagerBase
    {
        // リクエスト送信共通処理
        internal override Response Fetch(string requestUri, int timeout, ProxySettings proxySettings, bool insecure, string method, byte[] content = null)
        {
            // Everything from setting the shared flag to reading the response stays inside this
            // block, so the flag cannot change while this request is in flight.
            lock (CaoManagedProvController.LockObject)
            {
                // ※note 通信エラー等は各呼び出し元にException内容をそのまま渡したいので、ここでは try-catch しない

                // サーバー証明書の検証設定
                CaoManagedProvController.CallbackInsecure = insecure;

                // WebRequest.Create returns an HttpWebRequest for http and https URIs, and the
                // cast relies on that.
                var request = (HttpWebRequest)WebRequest.Create(requestUri);

                // プロキシ情報を設定
                if (string.IsNullOrWhiteSpace(proxySettings.Server))
                {
                    // 設定が無い場合
                    request.Proxy = WebRequest.GetSystemWebProxy();
                }
                else
                {
                    string proxyName = "http://" + proxySettings.Server + ":";
                    if (proxySettings.Port != Constants.DefaultValue.Controller.ProxyPort)
                    {
                        proxyName += proxySettings.Port.ToString();
                    }
                    else
                    {
                        proxyName += Constants.DefaultValue.Controller.ProxyPortSet.ToString();
                    }
                    proxyName += "/";
                    request.Proxy = new WebProxy(proxyName);
                    // Credentials are attached only when a user name is given, so a blank name
                    // means an unauthenticated proxy.
                    if (!string.IsNullOrWhiteSpace(proxySettings.UserName))
                    {
                        request.Proxy.Credentials = new NetworkCredential(proxySettings.UserName, proxySettings.Password);
                    }
                }

                // タイムアウト時間の設定
                request.Timeout = timeout;

                // HTTPヘッダを作成
                request.Method = method;
                // The extra headers are copied one by one. Restricted headers such as Content-Type
                // or Host cannot be added this way, because WebHeaderCollection rejects them on a
                // request.
                if (this.Headers != null && this.Headers.Count > 0)
                {
                    foreach (string key in this.Headers.AllKeys)
                    {
                        string value = this.Headers[key];
                        request.Headers.Add(key, value);
                    }
                }

                // When AccessCode is set, the Authorization header is sent with the first request,
                // as "<scheme> <AccessCode>" with the scheme taken from a constant.
                if (!string.IsNullOrEmpty(this.AccessCode))
                {
                    // プリエンプティブ認証 (P17 3.2)
                    request.PreAuthenticate = true;
                    request.Headers.Add(Constants.HeaderKey.authorization, string.Format("{0} {1}", Constants.HeaderValue.JSON.authorization, this.AccessCode));
                }

                // An empty ContentType leaves the request's content type unset.
                if (!string.IsNullOrEmpty(this.ContentType))
                {
                    request.ContentType = this.ContentType;
                }

                // データの書込
                if (content != null && content.Length > 0)
                {
                    // The request stream is opened only for a non-empty body, so GET, DELETE and
                    // empty POSTs send no body at all.
                    using (var reqStream = request.GetRequestStream())
                    {
                        reqStream.Write(content, 0, content.Length);
                        reqStream.Flush();
                        reqStream.Close();
                    }
                }

                // 取得
                try
                {
                    // For error statuses such as 4xx and 5xx, GetResponse throws a WebException
                    // instead of returning, so those replies are handled in the catch block.
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        // レスポンス取得
                        Response retVal = new Response();
                        retVal.StatusCode = response.StatusCode;
                        retVal.Headers = response.Headers;

                        using (var rspStream = response.GetResponseStream())
                        {
                            // The charset that Content-Type names decodes the body; none means UTF-8.
                            using (StreamReader readerStream = new StreamReader(rspStream, Response.GetEncoding(response.ContentType)))
                            {
                                // The whole body is read into memory as text.
                                string responseText = readerStream.ReadToEnd();
                                // An empty body leaves Content at its default instead of setting
                                // an empty string.
                                if (!string.IsNullOrEmpty(responseText))
                                {
                                    retVal.Content = responseText;
                                }
                            }
                        }

                        return retVal;
                    }
                }
                catch (WebException exc)
                {
                    // サーバ証明書エラーを返す
                    if (exc.InnerException is SynotoException)
                    {
                        // A SynotoException raised while the server certificate was checked is
                        // unwrapped so callers see it directly rather than as a WebException.
                        throw (SynotoException)exc.InnerException;
                    }

                    // Response にErrorレスポンスがある→サーバからエラー
                    if (exc.Response != null)
                    {
                        // エラーレスポンス取得
                        using (HttpWebResponse response = (HttpWebResponse)exc.Response)
                        {
                            // An error reply is returned like a normal one, so callers tell
                            // success from failure by checking StatusCode.
                            Response retVal = new Response();
                            retVal.StatusCode = response.StatusCode;
                            retVal.Headers = response.Headers;

                            using (var rspStream = response.GetResponseStream())
                            {
                                using (StreamReader readerStream = new StreamReader(rspStream, Response.GetEncoding(response.ContentType)))
                                {
                                    string responseText = readerStream.ReadToEnd();
                                    if (!string.IsNullOrEmpty(responseText))
                                    {
                                        retVal.Content = responseText;
                                    }
                                }
                            }

                            // Headers and the decoded body of the error reply go back to the
                            // caller.
                            return retVal;
                        }
                    }

                    // それ以外のときは、WebException を返す
                    throw exc;
                }
            }
        }
    }
}
