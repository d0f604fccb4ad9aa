/*
 * Acts as the controller object of an out-of-process COM provider that reads data over HTTPS:
 * regasm hooks register it as a local server, and each connection parses the option string into
 * BaseURL, Timeout, proxy and Insecure properties. The first FinalConnect in the process installs
 * the TLS protocol flags and a certificate validation callback, which stay in place for every
 * later request. Child objects (variables, commands, extensions, files, robots, tasks) come from
 * factory overrides that ignore their name and option. The static variable maps are built by the
 * first constructor and shared by every instance, and get_VariableNames reads the system map. The
 * static LockObject and CallbackInsecure are shared with the REST managers, which set
 * CallbackInsecure under the lock so that the callback sees the setting of the request in
 * progress.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Net;

using ORiN2.ManagedCaoProvBase;
using ORiN2.CAO.Provider.Utility;
using CaoProv.PELVITIA.SYNOTO.Error;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace CaoProv.PELVITIA.SYNOTO
{
  /// <summary>
  /// COM identity of the controller: the ProgId here must match the string that RegisterFunction
  /// passes to RegasmRegisterLocalServer, and events are raised through the
  /// _ICaoProvControllerEvents source interface.
  /// </summary>
  [Serializable]
  [Guid("f81a10cd-6d64-4fd2-b3e3-e2e3cfa587da")]
  [ClassInterface(ClassInterfaceType.None)] //automatic generation of class interface for dispatch object is disabled here
  [ProgId("CaoProv.PELVITIA.SYNOTO")]
  [ComSourceInterfaces(typeof(CAOPROVLib._ICaoProvControllerEvents))]
  [ComVisible(true)]
  public class CaoManagedProvController : CaoManagedProvOutprocessControllerBase
  {
    /// <summary>
    /// データレイクのベースURL
    /// </summary>
    public string BaseURL { get; private set; }

    /// <summary>
    /// 受信タイムアウト（ミリ秒）
    /// </summary>
    public int Timeout { get; private set; }

    /// <summary>
    /// プロキシサーバー
    /// </summary>
    public string ProxyServer { get; private set; }

    /// <summary>
    /// プロキシポート
    /// </summary>
    public int ProxyPort { get; private set; }

    /// <summary>
    /// プロキシ認証情報ユーザー名
    /// </summary>
    public string ProxyUserName { get; private set; }

    /// <summary>
    /// プロキシ認証情報パスワード
    /// </summary>
    public string ProxyPassword { get; private set; }

    /// <summary>
    /// サーバー証明書を無視するかどうか
    /// </summary>
    public bool Insecure { get; private set; }

    /// <summary>
    /// オプション文字を解析
    /// </summary>
    /// <param name="optStr">オプション文字列</param>
    private void AnalayzeOptionString(string optStr)
    {
      // ;区切りでオプション設定値解析
      OptionStringParser parser = new OptionStringParser(optStr);

      // BaseURLは必須オプション
      string baseURL = parser[Constants.OptionKey.Controller.BaseURL];
      // BaseURL is the only required key, and a missing or empty value throws. It is checked
      // before anything is assigned, so a failure here leaves every property as it was. A failure
      // on a later key leaves the earlier properties already updated.
      if (string.IsNullOrEmpty(baseURL))
      {
        throw new ArgumentException();
      }
      BaseURL = baseURL;

      // 受信タイムアウト（ミリ秒）
      Timeout = Constants.DefaultValue.Controller.Timeout;
      // Each optional key follows the same pattern. The default is assigned first, and a key that
      // is present must then carry a valid value. A key present with an empty value throws instead
      // of falling back to the default.
      if (parser.ContainsKey(Constants.OptionKey.Controller.Timeout))
      {
        string timeout = parser[Constants.OptionKey.Controller.Timeout];
        int value;
        // Timeout must be a positive integer in milliseconds: "5000" gives 5000, while "0", "-5"
        // and "abc" all throw.
        if (string.IsNullOrEmpty(timeout) || !int.TryParse(timeout, out value) || value <= 0)
        {
          throw new ArgumentException();
        }
        Timeout = value;
      }


      // プロキシサーバー
      ProxyServer = Constants.DefaultValue.Controller.ProxyServer;
      if (parser.ContainsKey(Constants.OptionKey.Controller.ProxyServer))
      {
        string proxyServer = parser[Constants.OptionKey.Controller.ProxyServer];
        // A whitespace-only server name is rejected, not treated as absent.
        if (string.IsNullOrWhiteSpace(proxyServer))
        {
          throw new ArgumentException();
        }
        ProxyServer = proxyServer;
      }

      // プロキシポート
      ProxyPort = Constants.DefaultValue.Controller.ProxyPort;
      if (parser.ContainsKey(Constants.OptionKey.Controller.ProxyPort))
      {
        string proxyPort = parser[Constants.OptionKey.Controller.ProxyPort];
        int value;
        // No range check is made, so 0 or a negative number is accepted. Fetch later treats a port
        // equal to the default value as unset.
        if (string.IsNullOrWhiteSpace(proxyPort) || !int.TryParse(proxyPort, out value))
        {
          throw new ArgumentException();
        }
        ProxyPort = value;
      }

      // プロキシ認証情報ユーザー名
      ProxyUserName = Constants.DefaultValue.Controller.ProxyUserName;
      if (parser.ContainsKey(Constants.OptionKey.Controller.ProxyUserName))
      {
        string proxyUserName = parser[Constants.OptionKey.Controller.ProxyUserName];
        if (string.IsNullOrWhiteSpace(proxyUserName))
        {
          throw new ArgumentException();
        }
        ProxyUserName = proxyUserName;
      }

      // プロキシ認証情報パスワード
      ProxyPassword = Constants.DefaultValue.Controller.ProxyPassword;
      if (parser.ContainsKey(Constants.OptionKey.Controller.ProxyPassword))
      {
        string proxyPassword = parser[Constants.OptionKey.Controller.ProxyPassword];
        // This check uses IsNullOrEmpty, so a password made only of spaces is accepted, while the
        // user name check rejects one.
        if (string.IsNullOrEmpty(proxyPassword))
        {
          throw new ArgumentException();
        }
        ProxyPassword = proxyPassword;
      }

      // サーバー証明書を無視するかどうか、デフォルト値はfalse
      Insecure = Constants.DefaultValue.Controller.Insecure;
      if (parser.ContainsKey(Constants.OptionKey.Controller.Insecure))
      {
        string insecure = parser[Constants.OptionKey.Controller.Insecure];
        bool value;
        // bool.TryParse accepts only "true" or "false" in any letter case, so "1" or "yes" throws.
        if (string.IsNullOrWhiteSpace(insecure) || !bool.TryParse(insecure, out value))
        {
          throw new ArgumentException();
        }
        // This value is stored only on the instance. The static CallbackInsecure is set later by
        // each REST request from its own insecure argument.
        Insecure = value;
      }
    }

    /// <summary>
    /// 変数の生成
    /// 変数を使用する場合必須
    /// </summary>
    /// <param name="bstrName">生成する変数名</param>
    /// <param name="bstrOption">オプション文字列</param>
    /// <returns>生成した変数</returns>
    protected override CaoManagedProvVariableBase CreateVariable(string bstrName, string bstrOption)
    {
      // The name and option are ignored, and every call returns a new CaoManagedProvVariable.
      return new CaoManagedProvVariable();
    }

    #region プロパティ（スタブへのコールバック時に使用）
    /// <summary>
    /// サーバー証明書を無視するかどうか、デフォルト値はfalse
    /// </summary>
    public static bool CallbackInsecure { get { return callbackInsecure; } set { callbackInsecure = value; } }
    /// <summary>
    /// This field is static, so one value serves every controller in the process. RestManager.Fetch
    /// writes it under LockObject just before a request, and OnRemoteCertificateValidationCallback
    /// reads it during the handshake.
    /// </summary>
    private static bool callbackInsecure = Constants.DefaultValue.Controller.Insecure;

    /// <summary>
    /// スタブへのアクセスをプロセス内で1つだけに制御
    /// </summary>
    public static object LockObject
    {
      get
      {
        return lockObject;
      }
      private set
      {
        lockObject = value;
      }
    }
    /// <summary>
    /// One monitor for the whole process. Both Fetch implementations hold it for an entire request,
    /// from setting CallbackInsecure until the response is read, so HTTP requests made through them
    /// run one at a time.
    /// </summary>
    private static object lockObject = new object();
    #endregion

    #region Private Variables

    /// <summary>
    /// システム変数を格納する辞書
    /// </summary>
    public static Dictionary<SystemVariableInfo, SystemVariableInfo> systemVariableMap = null;

    /// <summary>
    /// ユーザー定義変数を格納する辞書
    /// </summary>
    public static Dictionary<UserVariableInfo, UserVariableInfo> userVariableMap = null;

    #endregion

    /// <summary>
    /// コンストラクタ（Factory Methodを利用して、値を毎回初期化するのは二度手間なので初回だけ初期化する）
    /// </summary>
    public CaoManagedProvController() : base()
    {
      // The maps are static, so only the first controller constructed fills them and later
      // instances reuse the same dictionaries.
      if (systemVariableMap == null)
      {
        systemVariableMap = new Dictionary<SystemVariableInfo, SystemVariableInfo>();
        // InitializeSystemVariableMap registers no entries, so the map stays empty and
        // get_VariableNames returns an empty array.
        InitializeSystemVariableMap();
      }
      if (userVariableMap == null)
      {
        userVariableMap = new Dictionary<UserVariableInfo, UserVariableInfo>();
        InitializeUserVariableMap();
      }
    }

    /// <summary>
    /// システム変数を定義してコレクションに追加する
    /// </summary>
    /// <param name="name">変数名</param>
    private void AddSystemVariable(ParentObjectType type, string name)
    {
      SystemVariableInfo info = new SystemVariableInfo(type, name);
      // Indexer assignment is used, so a key that compares equal to an existing one replaces it
      // instead of throwing as Add would.
      systemVariableMap[info] = info;
    }

    /// <summary>
    /// 使用可能なシステム変数を初期化する
    /// </summary>
    private void InitializeSystemVariableMap()
    {
    }

    /// <summary>
    /// ユーザー定義変数を定義してコレクション追加する
    /// </summary>
    /// <param name="name">変数名</param>
    private void AddUserVariable(ParentObjectType type, string name)
    {
      UserVariableInfo info = new UserVariableInfo(type, name);
      // As with system variables, re-registering an equal key overwrites the entry instead of
      // throwing.
      userVariableMap[info] = info;
    }

    /// <summary>
    /// ユーザー定義変数を初期化する
    /// 予めユーザー定義変数を登録しておくとSDKの先頭ページにある「プロバイダの概要」の「ユーザー定義変数」にリンクに表示されるため、
    /// 管理しやすくなる
    /// </summary>
    private void InitializeUserVariableMap()
    {
    }

    /// <summary>
    /// Outprocess用　InitializeProvider(RegistrationFree-COM Interop)
    /// </summary>
    /// <param name="type"></param>
    [ComRegisterFunction]
    internal static void RegisterFunction(Type type)
    {
      // Runs during COM registration. It passes the ProgId, which must equal the ProgId attribute
      // on the class, and a description string.
      RegasmRegisterLocalServer(type, "CaoProv.PELVITIA.SYNOTO", "PELVITIA SYNOTO CAO Provider");
    }

    /// <summary>
    /// Outprocess用　UninitializeProvider(RegistrationFree-COM Interop)
    /// </summary>
    /// <param name="type"></param>
    [ComUnregisterFunction]
    internal static void UnregisterFunction(Type type)
    {
      // Runs during COM unregistration and removes what RegisterFunction registered for this type.
      RegasmUnregisterLocalServer(type);
    }

    /// <summary>
    /// 接続処理
    /// </summary>
    /// <param name="bstrName">接続名</param>
    /// <param name="bstrOption">オプション文字列</param>
    protected override void FinalConnect(string bstrName, string bstrOption)
    {
      #region HTTPSトランスポートセキュリティ設定
      //グロバール的なやつはControllerで行うのが良いそう
      if (ServicePointManager.ServerCertificateValidationCallback == null)
      {
        // This block runs only while no validation callback is installed, so the first controller
        // to connect sets the protocols for the whole process. The two members from
        // SecurityProtocolExtensions are cast integers, so they can be OR-ed in even where the
        // enum has no such named members.
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolExtensions.Tls11 | SecurityProtocolExtensions.Tls12;
        // The callback is installed before the option string is parsed, so it stays in place even
        // if parsing then throws.
        ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(OnRemoteCertificateValidationCallback);
      }
      #endregion

      // オプション文字列の解析
      AnalayzeOptionString(bstrOption);
    }

    /// <summary>
    /// 切断処理
    /// </summary>
    protected override void FinalDisconnect()
    {
    }

    /// <summary>
    /// マネージオブジェクトの解放
    /// </summary>
    protected override void DisposeManagedObjects()
    {
    }

    /// <summary>
    /// Exported Method : DisposeImpl(Implement Every DLL)
    /// </summary>
    /// <remarks></remarks>
    protected override void DisposeUnmanagedObjects()
    {
    }

    /// <summary>
    /// Controllerの属性
    /// </summary>
    public override int Attribute
    {
      get
      {
        // Always reports 0 as the attribute value.
        return 0;
      }
    }

    /// <summary>
    /// コマンド実行（未実装）
    /// </summary>
    /// <param name="command"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    protected override object FinalExecute(string command, object data)
    {
      // Always throws NotImplementedException with the shared message constant. The command,
      // extension, file, robot and task name getters below behave the same way.
      throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
    }

    /// <summary>
    /// Controllerのヘルプ
    /// </summary>
    public override string Help
    {
      get
      {
        // Always returns an empty string.
        return "";
      }
    }

    /// <summary>
    /// コマンド名一覧取得（未実装）
    /// </summary>
    /// <param name="bstrOption"></param>
    /// <returns></returns>
    public override object get_CommandNames(string bstrOption)
    {
      throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
    }

    /// <summary>
    /// 拡張ボード名一覧取得（未実装）
    /// </summary>
    /// <param name="bstrOption"></param>
    /// <returns></returns>
    public override object get_ExtensionNames(string bstrOption)
    {
      throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
    }

    /// <summary>
    /// ファイル名一覧取得（未実装）
    /// </summary>
    /// <param name="bstrOption"></param>
    /// <returns></returns>
    public override object get_FileNames(string bstrOption)
    {
      throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
    }

    /// <summary>
    /// ロボット名一覧取得（未実装）
    /// </summary>
    /// <param name="bstrOption"></param>
    /// <returns></returns>
    public override object get_RobotNames(string bstrOption)
    {
      throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
    }

    /// <summary>
    /// タスク名一覧取得（未実装）
    /// </summary>
    /// <param name="bstrOption"></param>
    /// <returns></returns>
    public override object get_TaskNames(string bstrOption)
    {
      throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
    }

    /// <summary>
    /// Controllerのシステム変数名一覧取得
    /// </summary>
    /// <param name="bstrOption"></param>
    /// <returns></returns>
    public override object get_VariableNames(string bstrOption)
    {
      // bstrOption is ignored. The method returns a string array of the names of system variables
      // whose parent is Controller, in dictionary enumeration order, and an empty array when none
      // match.
      List<string> list = new List<string>();
      foreach (SystemVariableInfo info in systemVariableMap.Keys)
      {
        if (ParentObjectType.Controller == info.ParentObject)
        {
          list.Add(info.Name);
        }
      }
      return list.ToArray();
    }

    /// <summary>
    /// CreateCommand
    /// </summary>
    /// <param name="name"></param>
    /// <param name="option"></param>
    /// <returns></returns>
    protected override CaoManagedProvCommandBase CreateCommand(string name, string option)
    {
      // Like the other Create* overrides, this ignores name and option and always returns a new
      // instance of the matching provider class.
      return new CaoManagedProvCommand();
    }

    /// <summary>
    /// CreateEXtension
    /// </summary>
    /// <param name="name"></param>
    /// <param name="option"></param>
    /// <returns></returns>
    protected override CaoManagedProvExtensionBase CreateExtension(string name, string option)
    {
      return new CaoManagedProvExtension();
    }

    /// <summary>
    /// CreateFile
    /// </summary>
    /// <param name="name"></param>
    /// <param name="option"></param>
    /// <returns></returns>
    protected override CaoManagedProvFileBase CreateFile(string name, string option)
    {
      return new CaoManagedProvFile();
    }

    /// <summary>
    /// CreateRobot
    /// </summary>
    /// <param name="name"></param>
    /// <param name="option"></param>
    /// <returns></returns>
    protected override CaoManagedProvRobotBase CreateRobot(string name, string option)
    {
      return new CaoManagedProvRobot();
    }

    /// <summary>
    /// CreateTask
    /// </summary>
    /// <param name="name"></param>
    /// <param name="option"></param>
    /// <returns></returns>
    protected override CaoManagedProvTaskBase CreateTask(string name, string option)
    {
      return new CaoManagedProvTask();
    }

    /// <summary>
    /// 証明書検証を任意で行うためのコールバック関数
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="certificate"></param>
    /// <param name="chain"></param>
    /// <param name="sslPolicyErrors"></param>
    /// <returns></returns>
    private static bool OnRemoteCertificateValidationCallback(Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
      // コントローラとして不要な証明書エラーを無視するか
      if (callbackInsecure)
      {
        // When the current request set CallbackInsecure to true, the certificate is accepted
        // whatever errors were reported.
        return true;
      }

      // SSLエラーは無い
      if (sslPolicyErrors == SslPolicyErrors.None)
      {
        return true;
      }

      // エラー内容判定
      int errorCode = 0;

      // Only one error code is chosen, checked in this order: certificate not available, then name
      // mismatch, then chain errors. For example, NameMismatch together with ChainErrors yields
      // the name-mismatch code. Any other flag returns false and leaves the handshake failure to
      // the framework.
      if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateNotAvailable) != 0)
      {
        errorCode = ErrorManager.ErrorCode.SslPolicyErrorsRemoteCertificateNotAvailable;
      }
      else if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateNameMismatch) != 0)
      {
        errorCode = ErrorManager.ErrorCode.SslPolicyErrorsRemoteCertificateNameMismatch;
      }
      else if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateChainErrors) != 0)
      {
        errorCode = ErrorManager.ErrorCode.SslPolicyErrorsRemoteCertificateChainErrors;
      }
      else
      {
        return false;
      }

      // Throwing instead of returning false carries the specific reason out. Fetch finds this
      // SynotoException as the InnerException of the WebException and rethrows it to its caller.
      throw new SynotoException(errorCode);
    }

    /// <summary>
    /// .NET Framework 4.0向け
    /// </summary>
    private static class SecurityProtocolExtensions
    {
      /// <summary>
      /// Raw values cast to SecurityProtocolType so that FinalConnect can combine them with Tls on
      /// targets whose enum lacks these named members.
      /// </summary>
      public const SecurityProtocolType Tls12 = (SecurityProtocolType)3072;
      public const SecurityProtocolType Tls11 = (SecurityProtocolType)768;
      public const SecurityProtocolType SystemDefault = (SecurityProtocolType)0;
    }
  }
}
