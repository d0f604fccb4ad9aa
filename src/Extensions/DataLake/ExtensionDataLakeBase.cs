/*
 * Shared base for the data-lake extensions. It turns the extension option string into stored
 * credentials and an API version, registers the system variables the extension exposes, and
 * converts the raw Execute parameter of several commands into typed request models.
 * AnalyzeOptionString fills UserID, Password, APIKey, TenantID and APIVersion. The
 * Analyze...ExecuteArg helpers then call the virtual SetBaseRequestParam, which a subclass
 * overrides to copy those stored values and the connection settings into each request. Each helper
 * checks the argument array, throws ArgumentNullException or ArgumentException on bad input, and
 * reads optional positions with a null fallback.
 */
using System;
using System.Linq;
using CaoProv.PELVITIA.SYNOTO.Models.DataLake;
using ORiN2.CAO.Provider.Utility;
using ORiN2.ManagedCaoProvBase;

namespace CaoProv.PELVITIA.SYNOTO.Extensions.DataLake {
    /// <summary>
    /// Abstract, so only a concrete subclass such as the NoSQL extension is created, and the
    /// protected setters keep credential changes inside this hierarchy.
    /// </summary>
    internal abstract class ExtensionDataLakeBase : ExtensionBase {
        #region Public Properties

        /// <summary>
        /// Assigned by AnalyzeOptionString only after all four required option values have passed
        /// the non-empty check, and later copied into requests by the subclass's
        /// SetBaseRequestParam.
        /// </summary>
        public string UserID { get; protected set; }

        public string Password { get; protected set; }

        public string APIKey { get; protected set; }

        #endregion

        #region constructor

        /// <summary>
        /// Passes the option string and parent to ExtensionBase unchanged and adds no state of its
        /// own.
        /// </summary>
        internal ExtensionDataLakeBase(string option, CaoManagedProvBase parent) : base(option, parent) {

            // Constructor
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Replaces the inherited map so that exactly these four names are exposed as system
        /// variables of the extension.
        /// </summary>
        protected override void InitializeSystemVariableMap() {

            // Initialize SystemVariable Map
            string[] systemVariables = new string[] {
                                                    Constants.VariableName.ID,

                                                    Constants.ExecuteCommand.DataLake.RegistJSON,
                                                    Constants.ExecuteCommand.DataLake.ReferenceLatestData,
                                                    Constants.ExecuteCommand.DataLake.RetrieveDataCount,
                                                    };
            // Each name gets an "@" prefix, so a name N is exposed as @N. Each SystemVariableInfo
            // is both key and value, and ToDictionary throws ArgumentException if two entries
            // compare equal.
            SystemVariableMap = systemVariables.Select(w => new SystemVariableInfo(ParentObjectType.Extension, "@" + w))
                                                .ToDictionary(w => w, w => w);
        }

        #endregion

        #region AnalyzeOptionString method

        /// <summary>
        /// 実行環境で指定された拡張機能オプションをパースする。
        /// </summary>
        /// <param name="option">拡張機能オプションの指定文字列</param>
        protected override void AnalyzeOptionString(string option) {
            // 共通拡張機能オプション
            OptionStringParser optionString = new OptionStringParser(option);

            // テナントID
            string tenantID = optionString[Constants.OptionKey.Extension.DataLake.TenantID];

            // ユーザID
            string userID = optionString[Constants.OptionKey.Extension.DataLake.UserID];

            // パスワード
            string password = optionString[Constants.OptionKey.Extension.DataLake.Password];

            // APIキー
            string apiKey = optionString[Constants.OptionKey.Extension.DataLake.APIKey];

            // All four values are required. Any null or empty one aborts with a bare
            // ArgumentException before anything is assigned, so a failed parse leaves the earlier
            // property values untouched.
            if (String.IsNullOrEmpty(tenantID) || String.IsNullOrEmpty(userID) || String.IsNullOrEmpty(password) || String.IsNullOrEmpty(apiKey)) {
                // テナントID、ユーザID、パスワード、APIキーが未指定の場合は例外
                throw new ArgumentException();
            }

            // パース結果を保存
            this.TenantID = tenantID;
            this.UserID = userID;
            this.Password = password;
            this.APIKey = apiKey;

            // APIバージョンを保存
            this.APIVersion = Constants.DefaultValue.Extension.APIVersion;
            // The default is assigned first and replaced only when the key is present with a
            // non-empty value. An option that has the key with an empty value keeps the default.
            if (optionString.ContainsKey(Constants.OptionKey.Extension.APIVersion)) {
                string versionStr = optionString[Constants.OptionKey.Extension.APIVersion];
                if (!String.IsNullOrEmpty(versionStr)) {
                    APIVersion = versionStr;
                }
            }
        }

        /// <summary>
        /// Expects an object[] of [ResourcePath, Content, BulkInsert]. For example, {"items",
        /// "{\"a\":1}", true} yields a request with BulkInsert true, and the third element is read
        /// as bool? with a null fallback.
        /// </summary>
        protected RegistJSONRequestModel AnalyzeRegistJsonExecuteArg(object argObj) {
            // 引数が設定されてない場合はエラー
            if (argObj == null) {
                throw new ArgumentNullException();
            }

            // 引数の型が配列型でない場合はエラー
            if ((argObj is System.Array) == false) {
                // Only non-arrays are rejected here. A string[] still converts to object[] below
                // through array covariance, but a value-type array such as int[] passes this check
                // and then fails the cast with InvalidCastException.
                throw new ArgumentException();
            }

            // 配列の変換
            object[] argArray = (object[])argObj;

            // ResourcePathの変換
            string resourcePath = Functions.SafeGetArg<string>(argArray, 0, null);

            // Contentの変換
            string content = Functions.SafeGetArg<string>(argArray, 1, null);

            // ResourcePath、Contentは必須
            if (String.IsNullOrEmpty(resourcePath) || String.IsNullOrEmpty(content)) {
                throw new ArgumentException();
            }

            // BulkInsert情報の変換
            bool? bulkInsert = Functions.SafeGetArg<bool?>(argArray, 2, null);

            // 変換したパラメータを設定
            RegistJSONRequestModel restRequest = new RegistJSONRequestModel();
            // Runs before the command-specific fields are set. The call is virtual, so the
            // subclass decides which connection and credential values go into the request, and it
            // may throw if the model type does not suit it.
            SetBaseRequestParam(restRequest);
            restRequest.ResourcePath = resourcePath;
            restRequest.Content = content;
            restRequest.BulkInsert = bulkInsert;

            return restRequest;
        }

        /// <summary>
        /// Expects [ResourcePath, Filter]. Only the path is required, so a null or empty Filter is
        /// passed on unchanged.
        /// </summary>
        protected RetrieveDataCountRequestModel AnalyzeRetrieveDataCountExecuteArg(object argObj) {
            // 引数が設定されてない場合はエラー
            if (argObj == null) {
                throw new ArgumentNullException();
            }

            // 引数の型が配列型でない場合はエラー
            if ((argObj is System.Array) == false) {
                throw new ArgumentException();
            }

            // 配列の変換
            object[] argArray = (object[])argObj;

            // ResourcePathの変換
            string resourcePath = Functions.SafeGetArg<string>(argArray, 0, null);

            // ResourcePathは必須
            if (String.IsNullOrEmpty(resourcePath)) {
                throw new ArgumentException();
            }

            // Filterの変換
            string filter = Functions.SafeGetArg<string>(argArray, 1, null);

            // 変換したパラメータを設定
            RetrieveDataCountRequestModel restRequest = new RetrieveDataCountRequestModel();
            SetBaseRequestParam(restRequest);
            restRequest.ResourcePath = resourcePath;
            restRequest.Filter = filter;

            return restRequest;
        }

        /// <summary>
        /// Same layout and required checks as RegistJSON's [ResourcePath, Content], but without a
        /// BulkInsert position.
        /// </summary>
        protected UpdateDataRequestModel AnalyzeUpdateDataExecuteArg(object argObj) {
            // 引数が設定されてない場合はエラー
            if (argObj == null) {
                throw new ArgumentNullException();
            }

            // 引数の型が配列型でない場合はエラー
            if ((argObj is System.Array) == false) {
                throw new ArgumentException();
            }

            // 配列の変換
            object[] argArray = (object[])argObj;

            // ResourcePathの変換
            string resourcePath = Functions.SafeGetArg<string>(argArray, 0, null);

            // Contentの変換
            string content = Functions.SafeGetArg<string>(argArray, 1, null);

            // ResourcePath、Contentは必須
            if (String.IsNullOrEmpty(resourcePath) || String.IsNullOrEmpty(content)) {
                throw new ArgumentException();
            }

            // 変換したパラメータを設定
            UpdateDataRequestModel restRequest = new UpdateDataRequestModel();
            SetBaseRequestParam(restRequest);
            restRequest.ResourcePath = resourcePath;
            restRequest.Content = content;

            return restRequest;
        }

        /// <summary>
        /// Unlike RetrieveDataCount, Filter is mandatory here: {"items", null} throws
        /// ArgumentException, while {"items", "f"} succeeds.
        /// </summary>
        protected DeleteDataRequestModel AnalyzeDeleteDataExecuteArg(object argObj) {
            // 引数が設定されてない場合はエラー
            if (argObj == null) {
                throw new ArgumentNullException();
            }

            // 引数の型が配列型でない場合はエラー
            if ((argObj is System.Array) == false) {
                throw new ArgumentException();
            }

            // 配列の変換
            object[] argArray = (object[])argObj;

            // ResourcePathの変換
            string resourcePath = Functions.SafeGetArg<string>(argArray, 0, null);

            // Filterの変換
            string filter = Functions.SafeGetArg<string>(argArray, 1, null);

            // ResourcePath、Fitlerは必須
            if (String.IsNullOrEmpty(resourcePath) || String.IsNullOrEmpty(filter)) {
                throw new ArgumentException();
            }

            // 変換したパラメータを設定
            DeleteDataRequestModel restRequest = new DeleteDataRequestModel();
            SetBaseRequestParam(restRequest);
            restRequest.ResourcePath = resourcePath;
            restRequest.Filter = filter;

            return restRequest;
        }

        #endregion
    }
}
