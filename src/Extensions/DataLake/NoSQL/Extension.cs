/*
 * NoSQL data-lake extension: Execute matches the command name case-insensitively, turns the
 * parameter into a typed request through an Analyze...ExecuteArg helper, and hands it with a new
 * RestManager to an execute manager. RegistJSON, RetrieveDataCount, UpdateData and DeleteData use
 * the inherited helpers and static calls on the shared DataLake ExecuteManagerBase.
 * ReferenceLatestData, ReferencePastData and RetrieveData use this file's helpers and
 * ExecuteManager. Every helper ends up in the SetBaseRequestParam override here, which merges this
 * extension's credentials with the parent controller's URL, timeout and proxy settings.
 * CreateCommandVariable serves the same four names that the base registers as system variables.
 */
using System;
using CaoProv.PELVITIA.SYNOTO.Manager.DataLake.NoSQL;
using CaoProv.PELVITIA.SYNOTO.Models.DataLake.NoSQL;
using ORiN2.CAO.Provider.Utility;
using ORiN2.ManagedCaoProvBase;

namespace CaoProv.PELVITIA.SYNOTO.Extensions.DataLake.NoSQL {
    /// <summary>
    /// DataLake.NoSQLの拡張機能クラス。Executeコマンドを呼ぶとExecuteが呼び出される。
    /// </summary>
    internal class Extension : ExtensionDataLakeBase {
        #region Constructor

        /// <summary>
        /// Adds nothing to ExtensionDataLakeBase. The option-parsing and variable-map overrides it
        /// relies on are inherited.
        /// </summary>
        internal Extension(string option, CaoManagedProvBase parent) : base(option, parent) {
            // Initialize
        }
        #endregion

        #region IExecute members

        /// <summary>
        /// CaoExtBase.Execute method
        /// </summary>
        /// <param name="command">ジェネリックインタフェースコマンドまたは拡張インタフェースコマンドとして実装されているコマンド名。</param>
        /// <param name="param">コマンドのパラメータを指定。</param>
        /// <returns>実行の開始時に返値があるコマンドの場合、必要ならば実行結果を返す。</returns>
        public override object Execute(string command, object param) {
            // A null, empty or whitespace command, or any name that matches none of the seven
            // branches, falls through to the NotImplementedException at the end.
            if (!String.IsNullOrWhiteSpace(command)) {
                // コマンド：RegistJSON
                if (command.Equals(Constants.ExecuteCommand.DataLake.RegistJSON, StringComparison.OrdinalIgnoreCase)) {
                    var restRequest = AnalyzeRegistJsonExecuteArg(param);
                    // The registration, update and delete branches return null. Only the reference
                    // and retrieve branches pass the manager's response back to the caller.
                    Manager.DataLake.ExecuteManagerBase.RegistJson(restRequest, new RestManager());
                    return null;
                }

                // コマンド：ReferenceLatestData
                else if (command.Equals(Constants.ExecuteCommand.DataLake.ReferenceLatestData, StringComparison.OrdinalIgnoreCase)) {
                    var restRequest = AnalyzeReferenceLatestDataExecuteArg(param);
                    // Each branch builds its own RestManager instance for the single call it
                    // makes.
                    var restResponse = ExecuteManager.ReferenceLatestData(restRequest, new RestManager());
                    return restResponse;
                }
                // コマンド：ReferencePastData
                else if (command.Equals(Constants.ExecuteCommand.DataLake.ReferencePastData, StringComparison.OrdinalIgnoreCase)) {
                    var restRequest = AnalyzeReferencePastDataExecuteArg(param);
                    var restResponse = ExecuteManager.ReferencePastData(restRequest, new RestManager());
                    return restResponse;
                }
                // コマンド：RetrieveData
                else if (command.Equals(Constants.ExecuteCommand.DataLake.RetrieveData, StringComparison.OrdinalIgnoreCase)) {
                    var restRequest = AnalyzeRetrieveDataExecuteArg(param);
                    var restResponse = ExecuteManager.RetrieveData(restRequest, new RestManager());
                    return restResponse;
                }
                // コマンド：RetrieveDataCount
                else if (command.Equals(Constants.ExecuteCommand.DataLake.RetrieveDataCount, StringComparison.OrdinalIgnoreCase)) {
                    var restRequest = AnalyzeRetrieveDataCountExecuteArg(param);
                    // Uses the helper inherited from ExtensionDataLakeBase together with the
                    // shared DataLake manager, rather than the NoSQL ExecuteManager used by the
                    // three branches above.
                    var restResponse = Manager.DataLake.ExecuteManagerBase.RetrieveDataCount(restRequest, new RestManager());
                    return restResponse;
                }
                // コマンド：UpdateData
                else if (command.Equals(Constants.ExecuteCommand.DataLake.UpdateData, StringComparison.OrdinalIgnoreCase)) {
                    var restRequest = AnalyzeUpdateDataExecuteArg(param);
                    Manager.DataLake.ExecuteManagerBase.UpdateData(restRequest, new RestManager());
                    return null;
                }
                // コマンド：DeleteData
                else if (command.Equals(Constants.ExecuteCommand.DataLake.DeleteData, StringComparison.OrdinalIgnoreCase)) {
                    var restRequest = AnalyzeDeleteDataExecuteArg(param);
                    Manager.DataLake.ExecuteManagerBase.DeleteData(restRequest, new RestManager());
                    return null;
                }
            }
            // ここまでに処理されなかったらコマンドエラー
            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }
        #endregion

        #region Private memebers

        /// <summary>
        /// Unlike the other helpers, this one takes the resource path as a plain string rather than
        /// an array. "items" is accepted, while new object[] {"items"} throws ArgumentException.
        /// </summary>
        private ReferenceLatestDataRequestModel AnalyzeReferenceLatestDataExecuteArg(object argObj) {
            // 引数が設定されていない場合はエラー
            if (argObj == null) {
                throw new ArgumentNullException();
            }
            // 引数の型が文字列でない場合はエラー
            if (!(argObj is string)) {
                throw new ArgumentException();
            }

            // 文字列の変換
            string resourcePath = (string)argObj;

            // ResourcePathが未指定の場合はエラー
            if (String.IsNullOrEmpty(resourcePath)) {
                throw new ArgumentException();
            }

            // 変換したパラメータを設定
            ReferenceLatestDataRequestModel restRequest = new ReferenceLatestDataRequestModel();
            SetBaseRequestParam(restRequest);
            restRequest.ResourcePath = resourcePath;

            return restRequest;
        }

        /// <summary>
        /// Expects [ResourcePath, Date], and both are required. The date string is copied into the
        /// request as given, with no parsing here.
        /// </summary>
        private ReferencePastDataRequestModel AnalyzeReferencePastDataExecuteArg(object argObj) {
            // 引数が設定されていない場合はエラー
            if (argObj == null) {
                throw new ArgumentNullException();
            }
            // 引数の型が文字列の配列でない場合はエラー
            if (!(argObj is Array)) {
                throw new ArgumentException();
            }

            // As in the base helpers, a value-type array passes the Array check above but fails
            // this cast with InvalidCastException.
            object[] argArray = (object[])argObj;

            string resourcePath = Functions.SafeGetArg<string>(argArray, 0, null);
            string date = Functions.SafeGetArg<string>(argArray, 1, null);
            if (String.IsNullOrEmpty(resourcePath) || String.IsNullOrEmpty(date)) {
                throw new ArgumentException();
            }

            // 変換したパラメータを設定
            ReferencePastDataRequestModel restRequest = new ReferencePastDataRequestModel();
            SetBaseRequestParam(restRequest);
            restRequest.ResourcePath = resourcePath;
            restRequest.Date = date;

            return restRequest;
        }

        // Extension.NoSQL.ExecuteManager.RetrieveData( )のみが用いる
        private RetrieveDataRequestModel AnalyzeRetrieveDataExecuteArg(object argObj) {
            // 引数が設定されていない場合はエラー
            if (argObj == null) {
                throw new ArgumentNullException();
            }
            // 引数の型が文字列の配列でない場合はエラー
            if (!(argObj is Array)) {
                throw new ArgumentException();
            }

            // Layout is [ResourcePath, Filter, Top, Skip], and only the path is required. For
            // example, {"items", null, 100, 200} sets Top to 100 and Skip to 200 on the request,
            // with Filter left null.
            object[] argArray = (object[])argObj;

            // ResourcePathの変換
            string resourcePath = Functions.SafeGetArg<string>(argArray, 0, null);

            // ResourcePathは必須
            if (String.IsNullOrEmpty(resourcePath)) {
                throw new ArgumentException();
            }

            // Filterの変換
            string filter = Functions.SafeGetArg<string>(argArray, 1, null);

            // Top情報の変換
            int? top = Functions.SafeGetArg<int?>(argArray, 2, null);

            // Skip情報の変換
            int? skip = Functions.SafeGetArg<int?>(argArray, 3, null);

            // 変換したパラメータを設定
            RetrieveDataRequestModel restRequest = new RetrieveDataRequestModel();
            SetBaseRequestParam(restRequest);
            restRequest.ResourcePath = resourcePath;
            restRequest.Filter = filter;
            restRequest.Top = top;
            restRequest.Skip = skip;

            return restRequest;
        }

        /// <summary>
        /// The model must be a DataLake BaseRequestModel, or ArgumentException is thrown; a null
        /// model also fails the is check. _parent must be a CaoManagedProvController, otherwise the
        /// as cast yields null and the first read of parent throws NullReferenceException.
        /// </summary>
        public override void SetBaseRequestParam(Models.BaseRequestModelCore model) {
            if (!(model is Models.DataLake.BaseRequestModel)) {
                throw new ArgumentException();
            }

            var dataLakeModel = model as Models.DataLake.BaseRequestModel;

            var parent = _parent as CaoManagedProvController;

            // The URL, timeout, proxy and Insecure settings come from the parent controller, while
            // the tenant, API version and credentials come from this extension's parsed option
            // string.
            dataLakeModel.BaseURL = parent.BaseURL;
            dataLakeModel.TenantID = TenantID;
            dataLakeModel.APIVersion = APIVersion;

            dataLakeModel.UserID = UserID;
            dataLakeModel.Password = Password;
            dataLakeModel.APIKey = APIKey;

            // Common
            dataLakeModel.Timeout = parent.Timeout;
            dataLakeModel.ProxyServer = parent.ProxyServer;
            dataLakeModel.ProxyPort = parent.ProxyPort;
            dataLakeModel.ProxyUserName = parent.ProxyUserName;
            dataLakeModel.ProxyPassword = parent.ProxyPassword;

            dataLakeModel.Insecure = parent.Insecure;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// コマンド用の変数オブジェクトを生成する。
        /// </summary>
        /// <remarks>
        /// 本メソッドをオーバライドすることで任意の変数オブジェクトを返したり
        /// メソッド内に任意の処理を記述することが可能
        /// </remarks>
        /// <param name="command">コマンド文字列</param>
        /// <returns>変数オブジェクト</returns>
        protected override CaoManagedProvVariable CreateCommandVariable(string command) {

            // コマンド：識別子
            if (command.Equals(Constants.VariableName.ID, StringComparison.OrdinalIgnoreCase)) {
                // Matching is case-insensitive, and only the four names registered in the base
                // system variable map get a variable. A name such as ReferencePastData or
                // DeleteData reaches the NotImplementedException, and a null command throws
                // NullReferenceException at this first Equals.
                return new Variables.IdentifierVariable();
            }

            // コマンド：RegistJSON
            else if (command.Equals(Constants.ExecuteCommand.DataLake.RegistJSON, StringComparison.OrdinalIgnoreCase)) {
                return new Variables.DataLake.NoSQL.RegistJsonVariable();
            }

            // コマンド：ReferenceLatestData
            else if (command.Equals(Constants.ExecuteCommand.DataLake.ReferenceLatestData, StringComparison.OrdinalIgnoreCase)) {
                return new Variables.DataLake.NoSQL.ReferenceLatestDataVariable();
            }

            // コマンド：RetrieveDataCount
            else if (command.Equals(Constants.ExecuteCommand.DataLake.RetrieveDataCount, StringComparison.OrdinalIgnoreCase)) {
                return new Variables.DataLake.NoSQL.RetrieveDataCountVariable();
            }

            // コマンド名がすべて一致しなかった場合、Exceptionを返す
            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }

        #endregion
    }
}
