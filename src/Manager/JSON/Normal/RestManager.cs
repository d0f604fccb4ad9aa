/*
 * Forwards Fetch unchanged to Manager.JSON.RestManager, so Normal API requests are sent exactly
 * like JSON ones.
 */
using CaoProv.PELVITIA.SYNOTO;
using CaoProv.PELVITIA.SYNOTO.Error;

namespace CaoProv.PELVITIA.SYNOTO.Manager.JSON.Normal
{
    /// <summary>
    /// Normal API用のRestManager
    /// </summary>
    internal class RestManager : Manager.JSON.RestManager
    {
        // 設定された各情報を元にREST送信を行うFetchメソッドを呼んで戻り値を返す
        internal override Response Fetch(string requestUri, int timeout, ProxySettings proxySettings, bool insecure, string method, byte[] content = null)
        {
            // All arguments, including a null content, are passed through as received.
            return base.Fetch(requestUri, timeout, proxySettings, insecure, method, content);
        }

    }
}
