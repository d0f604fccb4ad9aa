/*
 * Sends requests to the CSV API with HttpWebRequest. Callers set the properties (credentials,
 * content type, date, flags, options, extra Headers), then call Get, Put, Post or Delete, and all
 * four go through Fetch. Fetch holds a process-wide lock for the whole exchange: it sets the proxy
 * and timeout, adds the custom headers and then the CSV protocol headers, uploads any body and
 * reads the reply into a Response. HTTP error replies come back as Response objects, not
 * exceptions, so callers must check StatusCode.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using CaoProv.PELVITIA.SYNOTO.Error;

namespace CaoProv.PELVITIA.SYNOTO.Manager.CSV
{
    /// <summary>
    /// Properties persist on the instance and Fetch reads them on every call, so a change made
    /// between calls affects every later request.
    /// </summary>
    class RestManager
    {
        internal string UserName { get; set; }
        internal string Password { get; set; }
        internal string ContentType { get; set; }
        internal string Date { get; set; }
        internal bool? FormatCheck { get; set; }
        internal bool? DataHeader { get; set; }
        internal string Option1 { get; set; }
        internal string Option2 { get; set; }
        internal string Option3 { get; set; }
        /// <summary>
        /// Extra headers copied onto each request before the fixed CSV headers. Setting this to
        /// null or leaving it empty skips the copy.
        /// </summary>
        internal WebHeaderCollection Headers { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal RestManager()
        {
            this.Headers = new WebHeaderCollection();
        }

        /// <summary>
        /// REST-GET要求
        /// </summary>
        /// <param name="requestUri"></param>
        /// <param name="timeout"></param>
        /// <param name="proxySettings"></param>
        /// <param name="insecure"></param>
        /// <returns></returns>
        internal Response Get(string requestUri, int timeout, ProxySettings proxySettings, bool insecure)
        {
            return Fetch(requestUri, timeout, proxySettings, insecure, Constants.RESTMethod.Get, null);
        }

        /// <summary>
        /// REST-DELETE要求
        /// </summary>
        /// <param name="requestUri"></param>
        /// <param name="timeout"></param>
        /// <param name="proxySettings"></param>
        /// <param name="insecure"></param>
        /// <returns></returns>
        internal Response Delete(string requestUri, int timeout, ProxySettings proxySettings, bool insecure)
        {
            return Fetch(requestUri, timeout, proxySettings, insecure, Constants.RESTMethod.Delete, null);
        }

        internal Response Post(string requestUri, int timeout, ProxySettings proxySettings, bool insecure, byte[] content = null)
        {
            return Fetch(requestUri, timeout, proxySettings, insecure, Constants.RESTMethod.Post, content);
        }

        internal Response Put(string requestUri, int timeout, ProxySettings proxySettings, bool insecure, byte[] content = null)
        {
            return Fetch(requestUri, timeout, proxySettings, insecure, Constants.RESTMethod.Put, content);
        }

        /// <summary>
        /// 要求送信共通
        /// </summary>
        /// <param name="requestUri"></param>
        /// <param name="timeout"></param>
        /// <param name="proxySettings"></param>
        /// <param name="insecure"></param>
        /// <param name="method"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        internal Response Fetch(string requestUri, int timeout, ProxySettings proxySettings, bool insecure, string method, byte[] content = null)
        {
            // Every Fetch in the process shares this lock. The shared static CallbackInsecure
            // therefore keeps this call's value until its request has finished, even with
            // concurrent callers.
            lock (CaoManagedProvController.LockObject)
            {
                CaoManagedProvController.CallbackInsecure = insecure;

                #region Http接続

                var request = (HttpWebRequest)HttpWebRequest.Create(requestUri);

                // プロキシ
                if (string.IsNullOrWhiteSpace(proxySettings.Server))
                {
                    // With no proxy server set, the request uses the system proxy configuration.
                    request.Proxy = HttpWebRequest.GetSystemWebProxy();
                }
                else
                {
                    string proxy = "http://" + proxySettings.Server + ":";
                    if (proxySettings.Port != Constants.DefaultValue.Controller.ProxyPort)
                    {
                        proxy += proxySettings.Port.ToString();
                    }
                    else
                    {
                        proxy += Constants.DefaultValue.Controller.ProxyPortSet.ToString();
                    }
                    proxy += "/";

                    request.Proxy = new WebProxy(proxy);
                    // Proxy credentials are attached only when a user name is given; the password
                    // may then be empty.
                    if (!string.IsNullOrWhiteSpace(proxySettings.UserName))
                    {
                        request.Proxy.Credentials = new NetworkCredential(proxySettings.UserName, proxySettings.Password);
                    }
                }
                // タイムアウト
                request.Timeout = timeout;
                // メソッド
                request.Method = method;
                // ヘッダー付加
                if (Headers != null && Headers.Count > 0)
                {
                    // Copied with WebHeaderCollection.Add, which throws ArgumentException for
                    // restricted names such as Content-Type or Content-Length. Those must go
                    // through request properties instead.
                    foreach (var key in Headers.AllKeys)
                    {
                        var val = Headers[key];
                        request.Headers.Add(key, val);
                    }
                }

                // [uid]ヘッダー
                if (!string.IsNullOrEmpty(this.UserName))
                {
                    request.Headers.Add(Constants.HeaderKey.CSV.uid, this.UserName);
                }
                // [userPassword]ヘッダー
                if (!string.IsNullOrEmpty(this.Password))
                {
                    request.Headers.Add(Constants.HeaderKey.CSV.userPassword, this.Password);
                }
                // [receive_data_type]ヘッダー
                request.Headers.Add(Constants.HeaderKey.CSV.receive_data_type, "csv");    // データタイプはcsv固定
                // Content-Typeヘッダー
                if (!string.IsNullOrEmpty(this.ContentType))
                {
                    request.ContentType = this.ContentType;
                }
                // [receive_data_length]ヘッダー
                int length = 0;
                if (content != null)
                {
                    length = content.Length;
                }
                request.Headers.Add(Constants.HeaderKey.CSV.receive_data_length, length.ToString());
                // [send_datetime]ヘッダー
                if (!string.IsNullOrWhiteSpace(this.Date))
                {
                    request.Headers.Add(Constants.HeaderKey.CSV.send_datetime, this.Date);
                }
                else
                {
                    // Without a Date, the current local time is sent with its UTC offset; zzz
                    // writes the offset as sign, hours, colon, minutes.
                    request.Headers.Add(Constants.HeaderKey.CSV.send_datetime, DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"));
                }
                // format_check_flgヘッダー
                if (this.FormatCheck.HasValue)
                {
                    // bool.ToString gives "True" or "False", and ToLower makes it "true" or
                    // "false" for the header.
                    request.Headers.Add(Constants.HeaderKey.CSV.format_check_flg, this.FormatCheck.Value.ToString().ToLower());
                }
                else
                {
                    request.Headers.Add(Constants.HeaderKey.CSV.format_check_flg, "true");
                }
                // receive_data_with_header
                if (this.DataHeader.HasValue)
                {
                    request.Headers.Add(Constants.HeaderKey.CSV.receive_data_with_header, this.DataHeader.Value.ToString().ToLower());
                }
                else
                {
                    request.Headers.Add(Constants.HeaderKey.CSV.receive_data_with_header, "false");
                }
                // option_1 ~ option_3
                if (!string.IsNullOrEmpty(this.Option1))
                {
                    request.Headers.Add(Constants.HeaderKey.CSV.option_1, this.Option1);
                }
                if (!string.IsNullOrEmpty(this.Option2))
                {
                    request.Headers.Add(Constants.HeaderKey.CSV.option_2, this.Option2);
                }
                if (!string.IsNullOrEmpty(this.Option3))
                {
                    request.Headers.Add(Constants.HeaderKey.CSV.option_3, this.Option3);
                }

                // [content != null]contentの内容を送信
                if (content != null)
                {
                    if (content.Length > 0)
                    {
                        using (var upStream = request.GetRequestStream())
                        {
                            upStream.Write(content, 0, content.Length);
                            upStream.Flush();
                            upStream.Close();
                        }
                    }
                }

                try
                {
                    // GetResponse throws WebException for non-success statuses; the catch below
                    // turns those into a Response.
                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        var res = new Response();
                        // HTTPステータスコード
                        res.StatusCode = response.StatusCode;
                        // HTTPヘッダー
                        res.Headers = response.Headers;

                        using (var downStream = response.GetResponseStream())
                        using (var sr = new StreamReader(downStream, Response.GetEncoding(response.ContentType)))
                        {
                            var str = sr.ReadToEnd();
                            // An empty body leaves Content unassigned instead of setting it to an
                            // empty string.
                            if (!string.IsNullOrEmpty(str))
                            {
                                res.Content = str;
                            }
                        }
                        return res;
                    }
                }
                catch (WebException ex)
                {
                    if (ex.InnerException is SynotoException)
                    {
                        // Unwrapped and rethrown so callers see the SynotoException itself, not
                        // the surrounding WebException.
                        throw (SynotoException)ex.InnerException;
                    }
                    else if (ex.Response != null)
                    {
                        // The server's error reply is read like a success, so its status, headers
                        // and body reach the caller as an ordinary Response.
                        using (var response = (HttpWebResponse)ex.Response)
                        {
                            var res = new Response();
                            // HTTPステータスコード
                            res.StatusCode = response.StatusCode;
                            // HTTPヘッダー
                            res.Headers = response.Headers;

                            using (var downStream = response.GetResponseStream())
                            using (var sr = new StreamReader(downStream, Response.GetEncoding(response.ContentType)))
                            {
                                var str = sr.ReadToEnd();
                                if (!string.IsNullOrEmpty(str))
                                {
                                    res.Content = str;
                                }
                            }
                            return res;
                        }
                    }
                    else
                    {
                        // No response object exists, as with timeouts or connection failures, so
                        // the exception propagates.
                        throw ex;
                    }
                }

                #endregion
            }
        }
    }
}
