/*
 * Builds and sends the three read requests of the NoSQL data lake: the latest record, the record
 * at a given date, and a filtered, paged listing. Each method first validates the model: a null
 * model throws ArgumentNullException, the shared base checks run next, and then the
 * method-specific fields are checked. It then builds the URI path from a constant prefix, the API
 * version, a constant API kind, the rest manager's DataSourceKind, the tenant ID and the resource
 * path, and adds query options. After copying the credentials onto the given RestManager, it
 * issues a GET. A 200 response returns the body text, and any other status becomes an exception
 * from Functions.CreateErrorException.
 */
using System.Collections.Specialized;
using System.Net;

using CaoProv.PELVITIA.SYNOTO.Models.DataLake.NoSQL;

namespace CaoProv.PELVITIA.SYNOTO.Manager.DataLake.NoSQL
{
  /// <summary>
  /// 実行リクエスト処理管理
  /// </summary>
  internal class ExecuteManager : ExecuteManagerBase
  {
    /// <summary>
    /// 現在地情報取得
    /// </summary>
    /// <param name="reqModel">必要な情報を含んだモデル</param>
    /// <param name="restMgr">REST管理</param>
    /// <returns>取得した結果の文字列</returns>
    internal static string ReferenceLatestData(ReferenceLatestDataRequestModel reqModel, RestManager restMgr)
    {
      #region 引数検証

      if (reqModel == null)
      {
        throw new System.ArgumentNullException();
      }

      // The shared base-field checks run before the method-specific ResourcePath check, so a bad
      // base field is reported first.
      ValidateBaseRequestParams(reqModel);

      if (string.IsNullOrEmpty(reqModel.ResourcePath))
      {
        throw new System.ArgumentException();
      }

      #endregion

      #region リクエスト送信

      // リクエストURI",host: & domain: & basePath: & dataSourceKind: & tenantID: & resourcePath:作成
      System.UriBuilder u = new System.UriBuilder(reqModel.BaseURL);
      // Tenant T1 and resource path r/x end the path with ".../T1/r/x". Setting UriBuilder.Path
      // replaces any path already present in BaseURL, so a base URL with a path of its own loses
      // it.
      string path = string.Format("{0}/{1}/{2}/{3}/{4}/{5}"
        , Constants.Path.DataLake.gp1, reqModel.APIVersion, Constants.Path.DataLake.apiKind, restMgr.DataSourceKind, reqModel.TenantID, reqModel.ResourcePath);
      u.Path = path;
      var queries = new NameValueCollection();
      // The latest record is obtained by sorting on _date from newest to oldest and taking one, so
      // at most one item comes back.
      queries.Add(Constants.QueryKeyName.DataLake.OrderBy, "_date desc");
      queries.Add(Constants.QueryKeyName.DataLake.Top, "1");
      // Setting UriBuilder.Query replaces any query string that BaseURL carried.
      u.Query = Functions.ToQueryString(queries);

      // リクエストヘッダー
      restMgr.UserID = reqModel.UserID;
      restMgr.Password = reqModel.Password;
      restMgr.APIKey = reqModel.APIKey;

      // コントローラ取得時設定値
      ProxySettings proxySettings = new ProxySettings(reqModel.ProxyServer, reqModel.ProxyPort, reqModel.ProxyUserName, reqModel.ProxyPassword);

      // リクエスト
      var response = restMgr.Get(u.Uri.ToString(), reqModel.Timeout, proxySettings,reqModel.Insecure);

      #endregion

      // 正常終了の場合は取得結果を返却する
      if (response.StatusCode == HttpStatusCode.OK)
        return response.Content;
      // エラーの場合はExceptionをスローする
      else
        throw Functions.CreateErrorException(response);
    }

    /// <summary>
    /// 過去のある時刻の現在地情報取得
    /// </summary>
    /// <param name="reqModel">必要な情報を含んだモデル</param>
    /// <param name="restMgr">REST管理</param>
    /// <returns>取得した結果の文字列</returns>
    internal static string ReferencePastData(ReferencePastDataRequestModel reqModel, RestManager restMgr)
    {
      #region 引数検証

      if (reqModel == null)
      {
        throw new System.ArgumentNullException();
      }

      ValidateBaseRequestParams(reqModel);

      // Both ResourcePath and Date are required here, and either one empty throws
      // ArgumentException.
      if (string.IsNullOrEmpty(reqModel.ResourcePath) || string.IsNullOrEmpty(reqModel.Date))
      {
        throw new System.ArgumentException();
      }

      #endregion

      #region リクエスト送信

      // リクエストURI",host: & domain: & basePath: & dataSourceKind: & tenantID: & resourcePath:作成
      System.UriBuilder u = new System.UriBuilder(reqModel.BaseURL);
      string path = string.Format("{0}/{1}/{2}/{3}/{4}/{5}"
        , Constants.Path.DataLake.gp1, reqModel.APIVersion, Constants.Path.DataLake.apiKind, restMgr.DataSourceKind, reqModel.TenantID, reqModel.ResourcePath);
      u.Path = path;
      var queries = new NameValueCollection();
      // Date is inserted verbatim, so a Date of X gives the filter "_date eq X". No quoting or
      // escaping is added here, so Date must already be in the form the server compares against.
      queries.Add(Constants.QueryKeyName.DataLake.Filter, string.Format("_date eq {0}", reqModel.Date));
      u.Query = Functions.ToQueryString(queries);

      // リクエストヘッダー
      restMgr.UserID = reqModel.UserID;
      restMgr.Password = reqModel.Password;
      restMgr.APIKey = reqModel.APIKey;

      // コントローラ取得時設定値
      ProxySettings proxySettings = new ProxySettings(reqModel.ProxyServer, reqModel.ProxyPort, reqModel.ProxyUserName, reqModel.ProxyPassword);

      // リクエスト
      var response = restMgr.Get(u.Uri.ToString(), reqModel.Timeout, proxySettings,reqModel.Insecure);

      #endregion

      // 正常終了の場合は取得結果を返却する
      if (response.StatusCode == HttpStatusCode.OK)
        return response.Content;
      // エラーの場合はExceptionをスローする
      else
        throw Functions.CreateErrorException(response);
    }

    /// <summary>
    /// データ取得
    /// </summary>
    /// <param name="reqModel">必要な情報を含んだモデル</param>
    /// <param name="restMgr">REST管理</param>
    /// <returns>取得した結果の文字列</returns>
    internal static string RetrieveData(RetrieveDataRequestModel reqModel, RestManager restMgr)
    {
      #region 引数検証

      if (reqModel == null)
      {
        throw new System.ArgumentNullException();
      }

      ValidateBaseRequestParams(reqModel);

      if (string.IsNullOrEmpty(reqModel.ResourcePath))
      {
        throw new System.ArgumentException();
      }

      #endregion

      #region リクエスト送信

      // リクエストURI",host: & domain: & basePath: & dataSourceKind: & tenantID: & resourcePath:作成
      System.UriBuilder u = new System.UriBuilder(reqModel.BaseURL);
      string path = string.Format("{0}/{1}/{2}/{3}/{4}/{5}"
        , Constants.Path.DataLake.gp1, reqModel.APIVersion, Constants.Path.DataLake.apiKind, restMgr.DataSourceKind, reqModel.TenantID, reqModel.ResourcePath);
      u.Path = path;
      // クエリパラメーター
      var queries = new NameValueCollection();
      // Results are always ordered newest first. Top=10 with Skip=20 returns items 21 to 30, the
      // third page of ten.
      queries.Add(Constants.QueryKeyName.DataLake.OrderBy, "_date desc");
      if (!string.IsNullOrEmpty(reqModel.Filter))
      {
        // Filter is sent only when non-empty. Top and Skip are sent only when they have a value,
        // so an explicit 0 is still sent.
        queries.Add(Constants.QueryKeyName.DataLake.Filter, reqModel.Filter);
      }
      if (reqModel.Top != null)
      {
        queries.Add(Constants.QueryKeyName.DataLake.Top, reqModel.Top.Value.ToString());
      }
      if (reqModel.Skip != null)
      {
        queries.Add(Constants.QueryKeyName.DataLake.Skip, reqModel.Skip.Value.ToString());
      }

      u.Query = Functions.ToQueryString(queries);

      // リクエストヘッダー
      restMgr.UserID = reqModel.UserID;
      restMgr.Password = reqModel.Password;
      restMgr.APIKey = reqModel.APIKey;

      // コントローラ取得時設定値
      ProxySettings proxySettings = new ProxySettings(reqModel.ProxyServer, reqModel.ProxyPort, reqModel.ProxyUserName, reqModel.ProxyPassword);

      // リクエスト
      var response = restMgr.Get(u.Uri.ToString(), reqModel.Timeout, proxySettings,reqModel.Insecure);

      #endregion

      // 正常終了の場合は取得結果を返却する
      if (response.StatusCode == HttpStatusCode.OK)
        return response.Content;
      // エラーの場合はExceptionをスローする
      else
        throw Functions.CreateErrorException(response);
    }
  }
}
