/*
 * Holds the proxy server, port and credentials for one request and is passed to Fetch. The
 * parameterless constructor fills in the controller defaults, and the other constructor stores its
 * arguments unchecked. Fetch treats a blank Server as meaning the system proxy, and a Port equal
 * to the default as meaning ProxyPortSet.
 */
namespace CaoProv.PELVITIA.SYNOTO
{
  /// <summary>
  /// プロキシ設定
  /// </summary>
  internal class ProxySettings
  {
    /// <summary>
    /// プロキシサーバー
    /// </summary>
    public string Server { get; set; }
    /// <summary>
    /// プロキシポート
    /// </summary>
    public int Port { get; set; }
    /// <summary>
    /// ユーザーID
    /// </summary>
    public string UserName { get; set; }
    /// <summary>
    /// パスワード
    /// </summary>
    public string Password { get; set; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    internal ProxySettings()
    {
      Server = Constants.DefaultValue.Controller.ProxyServer;
      // Port starts at the default value, which Fetch reads as no explicit port.
      Port = Constants.DefaultValue.Controller.ProxyPort;
      UserName = Constants.DefaultValue.Controller.ProxyUserName;
      Password = Constants.DefaultValue.Controller.ProxyPassword;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="server">プロキシサーバー</param>
    /// <param name="port">プロキシポート</param>
    /// <param name="userName">ユーザーID</param>
    /// <param name="password">パスワード</param>
    internal ProxySettings(string server, int port, string userName, string password)
    {
      Server = server;
      Port = port;
      UserName = userName;
      Password = password;
    }
  }
}
