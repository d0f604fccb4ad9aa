/*
 * Holds the content type, access code and extra headers that a subclass reads when it sends a
 * request. Get, Delete, Post and Put each call the abstract Fetch with the matching method
 * constant, and only Post and Put pass a body.
 */
using System.Net;
using CaoProv.PELVITIA.SYNOTO;


namespace CaoProv.PELVITIA.SYNOTO.Manager.JSON
{
    internal abstract class RestManagerBase
    {
        /// <summary>
        /// An empty value leaves the request's content type unset.
        /// </summary>
        internal string ContentType { get; set; }
        /// <summary>
        /// When set, this becomes the Authorization header value.
        /// </summary>
        internal string AccessCode { get; set; }
        internal WebHeaderCollection Headers { get; set; }

        internal RestManagerBase()
        {
            // Headers starts as an empty collection rather than null, so callers can add entries
            // directly.
            this.Headers = new WebHeaderCollection();
        }

        // GETメソッド
        internal Response Get(string requestUri, int timeout, ProxySettings proxySettings, bool insecure)
        {
            // GET never passes content, so the body stays null.
            return this.Fetch(requestUri, timeout, proxySettings, insecure, Constants.RESTMethod.Get);
        }

        // DELETEメソッド
        internal Response Delete(string requestUri, int timeout, ProxySettings proxySettings, bool insecure)
        {
            return this.Fetch(requestUri, timeout, proxySettings, insecure, Constants.RESTMethod.Delete);
        }

        // POSTメソッド
        internal Response Post(string requestUri, int timeout, ProxySettings proxySettings, bool insecure, byte[] content=null)
        {
            // The content defaults to null, and a null body sends a POST with no body.
            return this.Fetch(requestUri, timeout, proxySettings, insecure, Constants.RESTMethod.Post, content);
        }

        // PUTメソッド
        internal Response Put(string requestUri, int timeout, ProxySettings proxySettings, bool insecure, byte[] content=null)
        {
            return this.Fetch(requestUri, timeout, proxySettings, insecure, Constants.RESTMethod.Put, content);
        }

        // GET/POST/PUT/DELETEメソッド共通処理
        internal abstract Response Fetch(string requestUri, int timeout, ProxySettings proxySettings, bool insecure, string method, byte[] content = null);
    }
}
