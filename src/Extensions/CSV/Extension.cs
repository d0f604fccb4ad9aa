using System;
using System.Linq;

namespace CaoProv.PELVITIA.SYNOTO.Extensions.CSV
{
    /// <summary>
    /// 拡張クラスです。
    /// </summary>
    internal class Extension : ExtensionBase
    {
        /// <summary>
        /// 認証認可APIログインIDを取得します。
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// 認証認可APIパスワードを取得します。
        /// </summary>
        public string Password { get; private set; }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="option">チャネル作成時のオプションパラメータ</param>
        /// <param name="parent"></param>
        internal Extension(string option, ORiN2.ManagedCaoProvBase.CaoManagedProvBase parent)
            : base(option, parent) { }

        /// <summary>
        /// SystemVariableマップを初期化します。
        /// </summary>
        protected override void InitializeSystemVariableMap()
        {
            // Only these two names become system variables; a command missing from this list never
            // appears in the map even if Execute or CreateCommandVariable accepts it.
            var commandList = new string[]{
                Constants.VariableName.ID,
                Constants.ExecuteCommand.CSV.RegistCsv
            };
            // Each name is prefixed with "@" and the info object is both key and value, so lookups
            // rely on SystemVariableInfo's own equality.
            this.SystemVariableMap = commandList.Select(w => new SystemVariableInfo(ParentObjectType.Extension, "@" + w)).ToDictionary(w => w, w => w);
        }

        /// <summary>
        /// 「cao_ext」を使用して、指定されたコマンドを実行し、サーバーからのレスポンスを返します。
        /// </summary>
        /// <param name="command">実行するコマンドが含まれている文字列</param>
        /// <param name="param">コマンドの実行で必要なパラメータ</param>
        /// <returns></returns>
        public override object Execute(string command, object param)
        {
            // A null, empty or whitespace command falls through to the NotImplementedException
            // below rather than an argument error.
            if (string.IsNullOrWhiteSpace(command) == false)
            {
                // Matching ignores case, so any casing of the CSV registration command is
                // accepted.
                if (command.Equals(Constants.ExecuteCommand.CSV.RegistCsv, StringComparison.OrdinalIgnoreCase)) //CSV登録
                {
                    var regReqModel = this.AnalayzeRegistCsvExecuteArg(param);
                    // Registration returns nothing to the caller; failures surface only as
                    // exceptions thrown from the manager.
                    Manager.CSV.ExecuteManager.RegistCsv(regReqModel);
                    return null;
                }
            }
            // Every command other than CSV registration ends here, including valid names that are
            // only exposed as variables.
            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// 拡張情報を解析します。
        /// </summary>
        /// <param name="option">チャネル作成時のオプションパラメータ</param>
        protected override void AnalyzeOptionString(string option)
        {
            var optPar = new ORiN2.CAO.Provider.Utility.OptionStringParser(option);
            var tenantId = optPar[Constants.OptionKey.Extension.CSV.TenantID];
            var userName = optPar[Constants.OptionKey.Extension.CSV.UserName];
            var password = optPar[Constants.OptionKey.Extension.CSV.Password];
            // Tenant, login ID and password are all required; an empty value is treated the same
            // as a missing key.
            if (string.IsNullOrEmpty(tenantId) || string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
            {
                // Throwing here leaves TenantID, UserName and Password unset, so no partially
                // configured extension is kept.
                throw new ArgumentException();
            }
            this.TenantID = tenantId;
            this.UserName = userName;
            this.Password = password;
            /* オプションに「APIバージョン」が指定されていない場合には
             * Constants.DefaultValue.Extension.APIVersion に設定されたバージョン
             * を使用する */
            this.APIVersion = Constants.DefaultValue.Extension.APIVersion;
            //オプションに「APIバージョン」が指定されていたらそれを使うように設定する
            if (optPar.ContainsKey(Constants.OptionKey.Extension.APIVersion))
            {
                // A key present with an empty value keeps the default version rather than clearing
                // it.
                var apiVersion = optPar[Constants.OptionKey.Extension.APIVersion];
                if (string.IsNullOrEmpty(apiVersion) == false)
                {
                    this.APIVersion = apiVersion;
                }
            }
        }

        /// <summary>
        /// CSV登録メソッド実行時の実行引数を解析します。
        /// </summary>
        /// <param name="argObj">実行引数</param>
        /// <returns></returns>
        private Models.CSV.RegistCsvRequestModel AnalayzeRegistCsvExecuteArg(object argObj)
        {
            if (argObj == null)
            {
                throw new ArgumentNullException();
            }
            // Any Array passes this test, but the cast below needs an object[]; a typed array such
            // as string[] is still rejected there.
            if ((argObj is Array) == false)
            {
                throw new ArgumentException();
            }
            var argAry = (object[])argObj;
            var tableID = Functions.SafeGetArg<string>(argAry, 0, null);
            var content = Functions.SafeGetArg<string>(argAry, 1, null);
            // Index 0 is the table ID and index 1 the content; both must be non-empty, while
            // indexes 2 to 7 are optional and stay null when absent.
            if (string.IsNullOrEmpty(tableID) || string.IsNullOrEmpty(content))
            {
                throw new ArgumentException();
            }
            var date = Functions.SafeGetArg<string>(argAry, 2, null);
            var formatCheck = Functions.SafeGetArg<bool?>(argAry, 3, null);
            var dataHeader = Functions.SafeGetArg<bool?>(argAry, 4, null);
            var option1 = Functions.SafeGetArg<string>(argAry, 5, null);
            var option2 = Functions.SafeGetArg<string>(argAry, 6, null);
            var option3 = Functions.SafeGetArg<string>(argAry, 7, null);
            var reqModel = new Models.CSV.RegistCsvRequestModel();
            // Common settings are copied first so the command-specific fields set below are never
            // overwritten.
            this.SetBaseRequestParam(reqModel);
            reqModel.TableID = tableID;
            reqModel.Content = content;
            reqModel.Date = date;
            reqModel.FormatCheck = formatCheck;
            reqModel.DataHeader = dataHeader;
            reqModel.Option1 = option1;
            reqModel.Option2 = option2;
            reqModel.Option3 = option3;
            return reqModel;
        }

        /// <summary>
        /// Managerから共通的に使用される引数を作成します。
        /// </summary>
        /// <param name="model">リクエスト情報を格納するのに必要なModel</param>
        public override void SetBaseRequestParam(Models.BaseRequestModelCore model)
        {
            // Only CSV request models are accepted; models from other data kinds are rejected even
            // though they share the base type.
            if ((model is Models.CSV.BaseRequestModel) == false)
            {
                throw new ArgumentException();
            }
            var variableBaseParam = (model as Models.CSV.BaseRequestModel);
            // Connection settings such as URL, timeout and proxy come from the controller, while
            // tenant and credentials come from this extension's own options.
            var parent = (this._parent as CaoManagedProvController);
            variableBaseParam.BaseURL = parent.BaseURL;
            variableBaseParam.TenantID = this.TenantID;
            variableBaseParam.APIVersion = this.APIVersion;
            variableBaseParam.UserName = this.UserName;
            variableBaseParam.Password = this.Password;
            variableBaseParam.Timeout = parent.Timeout;
            variableBaseParam.ProxyServer = parent.ProxyServer;
            variableBaseParam.ProxyPort = parent.ProxyPort;
            variableBaseParam.ProxyUserName = parent.ProxyUserName;
            variableBaseParam.ProxyPassword = parent.ProxyPassword;
            variableBaseParam.Insecure = parent.Insecure;
        }

        /// <summary>
        /// コマンド実行の変数を作成します。
        /// </summary>
        /// <param name="command">実行するコマンドの名称</param>
        /// <returns></returns>
        protected override CaoManagedProvVariable CreateCommandVariable(string command)
        {
            // Names are compared without case and must match the same constants used in
            // InitializeSystemVariableMap.
            if (command.Equals(Constants.VariableName.ID, StringComparison.OrdinalIgnoreCase))
            {
                return new Variables.IdentifierVariable();
            }
            else if (command.Equals(Constants.ExecuteCommand.CSV.RegistCsv, StringComparison.OrdinalIgnoreCase))
            {
                return new Variables.CSV.RegistCsvVariable();
            }
            // A name not in the system variable map has no variable class, so creation fails here.
            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }
    }
}
