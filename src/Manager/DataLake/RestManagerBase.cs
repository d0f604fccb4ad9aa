/*
 * Holds the request state of one manager (credentials, API key, content type and extra headers)
 * and maps the four HTTP verbs onto a single abstract Fetch that each data source implements.
 * Callers set the properties and then call Get, Delete, Post or Put. The properties persist across
 * calls, so one instance keeps sending the same credentials until they are changed. Only
 * DataSourceKind and Fetch differ between data sources.
 */
using System.Net;

namespace CaoProv.PELVITIA.SYNOTO.Manager.DataLake
{
  /// <summary>
  /// REST管理
  /// </summary>
  internal abstract class RestManagerBase
  {
    /// <summary>
    /// データソース種別
    /// </summary>
    internal abstract string DataSourceKind { get; }

    /// <summary>
    /// ユーザーID
    /// </summary>
    internal string UserID { get; set; }

    /// <summary>
    /// パスワード
    /// </summary>
    internal string Password { get; set; }

    /// <summary>
    /// APIKey
    /// </summary>
    internal string APIKey { get; set; }

    /// <summary>
    /// コンテンツタイプ
    /// </summary>
    internal string ContentType { get; set; }

    /// <summary>
    /// HTTPヘッダ情報
    /// </summary>
    internal WebHeaderCollection Headers { get; set; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    internal RestManagerBase()
    {
      // Headers starts as an empty collection, so it holds no extra headers until a caller adds
      // some. It can still be replaced through the setter, and Fetch checks for null before
      // enumerating it.
      Headers = new WebHeaderCollection();
    }

    /// <summary>
    /// RESTのGET操作
    /// </summary>
    /// <param name="requestUri">サーバーのURI</param>
    /// <param name="timeout">タイムアウト値</param>
    /// <param name="proxySettings">プロキシ設定</param>
    /// <param name="insecure">アクセス有効期限チェックの設定</param>
    /// <returns>応答モデル</returns>
    internal Response Get(string requestUri, int timeout, ProxySettings proxySettings, bool insecure)
    {
      // GET sends no body, because content takes Fetch's default of null.
      return Fetch(requestUri, timeout, proxySettings, insecure, Constants.RESTMethod.Get);
    }

    /// <summary>
    /// RESTのDELETE操作
    /// </summary>
    /// <param name="requestUri">サーバーのURI</param>
    /// <param name="timeout">タイムアウト値</param>
    /// <param name="proxySettings">プロキシ設定</param>
    /// <param name="insecure">アクセス有効期限チェックの設定</param>
    /// <returns>応答モデル</returns>
    internal Response Delete(string requestUri, int timeout, ProxySettings proxySettings, bool insecure)
    {
      // DELETE also passes no content, so no body is written.
      return Fetch(requestUri, timeout, proxySettings, insecure, Constants.RESTMethod.Delete);
    }

    /// <summary>
    /// RESTのPOST操作
    /// </summary>
    /// <param name="requestUri">サーバーのURI</param>
    /// <param name="timeout">タイムアウト値</param>
    /// <param name="proxySettings">プロキシ設定</param>
    /// <param name="insecure">アクセス有効期限チェックの設定</param>
    /// <param name="content">データ</param>
    /// <returns>応答モデル</returns>
    internal Response Post(string requestUri, int timeout, ProxySettings proxySettings, bool insecure, byte[] content = null)
    {
      // POST forwards content as given. A null or empty array results in no body being written.
      return Fetch(requestUri, timeout, proxySettings, insecure, Constants.RESTMethod.Post, content);
    }

    /// <summary>
    /// RESTのPUT操作
    /// </summary>
    /// <param name="requestUri">サーバーのURI</param>
    /// <param name="timeout">タイムアウト値</param>
    /// <param name="proxySettings">プロキシ設定</param>
    /// <param name="insecure">アクセス有効期限チェックの設定</param>
    /// <param name="content">データ</param>
    /// <returns>応答モデル</returns>
    internal Response Put(string requestUri, int timeout, ProxySettings proxySettings, bool insecure, byte[] content = null)
    {
      // PUT forwards content as given, with the same empty-body handling as POST.
      return Fetch(requestUri, timeout, proxySettings, insecure, Constants.RESTMethod.Put, content);
    }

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
    internal abstract Response Fetch(string requestUri, int timeout, ProxySettings proxySettings, bool insecure, string method, byte[] content = null);
  }
}
