/*
 * Sends one HTTP request for the JSON data source, following the same flow as the NoSQL manager.
 * It takes the lock, sets CallbackInsecure, applies the proxy, timeout, method and extra headers,
 * writes the optional body, and converts WebException responses into a Response. Authorization
 * comes from AccessCode, not from a user ID and password. Content-Length is not set explicitly and
 * no API key header is added here. Callers check StatusCode, because error statuses that carry a
 * response are returned instead of thrown.
 */
using System.Net;
using System.IO;
using System.Text;

using CaoProv.PELVITIA.SYNOTO.Error;

namespace CaoProv.PELVITIA.SYNOTO.Manager.JSON
{
  /// <summary>
  /// REST管理
  /// </summary>
  internal class RestManager : RestManagerBase
  {
    /// <summary>
    /// RESTメソッドでサーバーに要求
    /// </summary>
    /// <param name="requestUri">サーバーのURI</param>
    /// <param name="timeout">タイムアウト値</param>
    /// <param name="proxySettings">プロキシ設定</param>
    /// <param name="insecure">アクセス有効期限チェックの設定</param>
    /// <param name="method">RESTメソッド</param>
    /// <param name="content">データ</param>
    /// <returns>応答モデル</returns>
    internal override Response Fetch(string requestUri, int timeout, ProxySettings proxySettings, bool insecure, string method, byte[] content = null)
    {
      // スタブにコールバックでinsecure削除のフラグを渡すためにスタブの静的変数にinsecureの値を入れる
      // プロセス共通の値のため、lockしてスタブにコールバックする直前まで値を変更しないようにする
      lock (CaoManagedProvController.LockObject)
      {
        // This flag is set while holding the lock, so the certificate callback that runs later in
        // this request reads this value and not one set by another thread.
        CaoManagedProvController.CallbackInsecure = insecure;
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestUri);

        #region プロキシ設定

        // プロキシサーバーが未設定の場合は、システムプロキシを使用
        if (string.IsNullOrWhiteSpace(proxySettings.Server))
        {
          request.Proxy = WebRequest.GetSystemWebProxy();
        }
        else
        {
          string proxy = "http://" + proxySettings.Server + ":";
          // 規定値以外のポート番号は付与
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

          // プロキシ認証情報が設定されている場合は、認証情報を付与
          if (!string.IsNullOrWhiteSpace(proxySettings.UserName))
          {
            // Proxy credentials are attached only when UserName is non-blank.
            request.Proxy.Credentials = new NetworkCredential(proxySettings.UserName, proxySettings.Password);
          }
        }

        #endregion

        request.Timeout = timeout;
        request.Method = method;

        if (Headers != null && Headers.Count > 0)
        {
          foreach (string key in Headers.AllKeys)
          {
            string value = Headers[key];
            request.Headers.Add(key, value);
          }
        }

        // When AccessCode is non-empty, the Authorization header is the JSON scheme constant, a
        // space, and the access code. When it is empty, no Authorization header is sent.
        if (!string.IsNullOrEmpty(AccessCode))
        {
          request.PreAuthenticate = true;
          request.Headers.Add(Constants.HeaderKey.authorization,
            string.Format("{0} {1}", Constants.HeaderValue.JSON.authorization, AccessCode));
        }

        if (!string.IsNullOrEmpty(ContentType))
        {
          request.ContentType = ContentType;
        }

        // The body is written only when content is non-null and non-empty, and this must happen
        // before GetResponse.
        if (content != null && content.Length > 0)
        {
          using (Stream reqStream = request.GetRequestStream())
          {
            reqStream.Write(content, 0, content.Length);
            reqStream.Flush();
            reqStream.Close();
          }
        }

        // RESTでサーバーへ要求し応答を返す
        try
        {
          using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
          {
            Response restResponse = new Response();
            restResponse.StatusCode = response.StatusCode;
            restResponse.Headers = response.Headers;

            // レスポンスストリームを取得して、内容を文字列として取得
            using (Stream resStream = response.GetResponseStream())
            using (StreamReader reader = new StreamReader(resStream, Response.GetEncoding(response.ContentType)))
            {
              string tmp = reader.ReadToEnd();
              // An empty body leaves Content null even on success.
              if (!string.IsNullOrEmpty(tmp))
              {
                restResponse.Content = tmp;
              }
            }
            return restResponse;
          }
        }
        catch (WebException ex)
        {
          // ここに来るケースは２パターンある
          // ①Controller側でスローしたText内容の文字が載ってExceptionの場合
          // ②Controller側では制御できないエラーによるExceptionの場合
          if (ex.InnerException is SynotoException)
          {
            // This rethrows the error code chosen by the certificate callback instead of the
            // generic WebException.
            throw (SynotoException)ex.InnerException;
          }

          // ここから下は②のケース（Controller側では制御できないエラーによるException）
          // セキュリティチャンネルのエラーの場合はExceptionで情報を取れない
          // Responseプロパティの中のエラー種別から特定するしかない
          if (ex.Response != null)
          {
            // Error statuses such as 401 or 500 come back here as a Response with their body, so
            // the caller decides how to report them.
            using (HttpWebResponse response = (HttpWebResponse)ex.Response)
            {
              Response restResponse = new Response();
              restResponse.StatusCode = response.StatusCode;
              restResponse.Headers = response.Headers;

              // レスポンスストリームを取得して、内容を文字列として取得
              using (Stream resStream = response.GetResponseStream())
              using (StreamReader reader = new StreamReader(resStream, Response.GetEncoding(response.ContentType)))
              {
                string tmp = reader.ReadToEnd();
                if (!string.IsNullOrEmpty(tmp))
                {
                  restResponse.Content = tmp;
                }
              }
              return restResponse;
            }
          }
          // Without a response, for example on a timeout, the WebException itself propagates.
          throw ex;
        }
      }
    }
  }
}
