/*
 * Standard JSON extension: Execute dispatches Fetch and four registration commands by
 * case-insensitive name, after a helper has turned the raw parameter into a request model. Every
 * Regist helper first calls SetBaseRequestParam and then copies AccessCode and its own positional
 * arguments. The shared layout starts with ResourcePath, and required positions are checked before
 * optional ones are read. Fetch goes through the shared JSON ExecuteManagerBase with a new
 * RestManager and returns its response as an array, while the registrations go to ExecuteManager
 * and return null. The system variable map and CreateCommandVariable cover the identifier and the
 * four registration commands, but not Fetch.
 */
using System;
using System.Linq;

using CaoProv.PELVITIA.SYNOTO.Manager.JSON.Normal;
using CaoProv.PELVITIA.SYNOTO.Models;
using CaoProv.PELVITIA.SYNOTO.Models.JSON.Normal;
using ORiN2.CAO.Provider.Utility;
using ORiN2.ManagedCaoProvBase;

namespace CaoProv.PELVITIA.SYNOTO.Extensions.JSON.Normal {
    /// <summary>
    /// AccessCode, SetBaseRequestParam and the Fetch argument helper used below are inherited
    /// rather than defined here.
    /// </summary>
    internal class Extension : ExtensionJsonBase {

        #region Constructor

        /// <summary>
        /// The base constructor runs first, so this default TenantID replaces whatever value the
        /// base assigned during construction.
        /// </summary>
        internal Extension(string option, CaoManagedProvBase parent)
            : base(option, parent) {
            // Initialize
            TenantID = Constants.DefaultValue.Extension.JSON.Normal.TenantID;
        }

        #endregion

        #region Protected members

        /// <summary>
        /// Overrides the inherited map so that the identifier plus the four registration names are
        /// exposed, each with an "@" prefix.
        /// </summary>
        protected override void InitializeSystemVariableMap() {

            // Initialize SystemVariable Map
            string[] systemVariables = new string[] {
                                                    Constants.VariableName.ID,
                                                    Constants.ExecuteCommand.JSON.RegistJson,
                                                    Constants.ExecuteCommand.JSON.RegistCsv,
                                                    Constants.ExecuteCommand.JSON.RegistTxt,
                                                    Constants.ExecuteCommand.JSON.Normal.RegistBin,
                                                    };
            SystemVariableMap = systemVariables.Select(w => new SystemVariableInfo(ParentObjectType.Extension, "@" + w))
                                                .ToDictionary(w => w, w => w);
        }

        #endregion

        #region IExecute members

        public override object Execute(string command, object param) {
            // Null or whitespace commands skip every branch and reach the NotImplementedException
            // at the end.
            if (!String.IsNullOrWhiteSpace(command)) {
                // コマンド名：Fetch
                if (command.Equals(Constants.ExecuteCommand.JSON.Fetch, StringComparison.OrdinalIgnoreCase)) {
                    var requestModel = AnalayzeFetchExecuteArg(param);
                    var responseModel = Manager.JSON.ExecuteManagerBase.Fetch(requestModel, new RestManager());
                    // The result is a three-element array of [status code, headers flattened to
                    // one string, content]. A caller receives these entries by position, so their
                    // order matters.
                    return new object[] {
                        responseModel.StatusCode,
                        responseModel.Headers.ToString(),
                        responseModel.Content
                    };
                }
                // コマンド名：RegistJson
                else if (command.Equals(Constants.ExecuteCommand.JSON.RegistJson, StringComparison.OrdinalIgnoreCase)) {
                    var restRequest = AnalayzeRegistJsonExecuteArg(param);
                    // Unlike Fetch, the registration branches pass no RestManager and return null,
                    // so the caller gets no response data from them.
                    ExecuteManager.RegistJson(restRequest);
                    return null;
                }
                // コマンド名：RegistCsv
                else if (command.Equals(Constants.ExecuteCommand.JSON.RegistCsv, StringComparison.OrdinalIgnoreCase)) {
                    var restRequest = AnalayzeRegistCsvExecuteArg(param);
                    ExecuteManager.RegistCsv(restRequest);
                    return null;
                }
                // コマンド名：RegistTxt
                else if (command.Equals(Constants.ExecuteCommand.JSON.RegistTxt, StringComparison.OrdinalIgnoreCase)) {
                    var restRequest = AnalayzeRegistTxtExecuteArg(param);
                    ExecuteManager.RegistTxt(restRequest);
                    return null;
                }
                // コマンド名：RegistBin
                else if (command.Equals(Constants.ExecuteCommand.JSON.Normal.RegistBin, StringComparison.OrdinalIgnoreCase)) {
                    var restRequest = AnalayzeRegistBinExecuteArg(param);
                    ExecuteManager.RegistBin(restRequest);
                    return null;
                }
            }

            // コマンド名がすべて一致しなかった場合、Exceptionを返す
            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }

        #endregion

        #region Private members

        /// <summary>
        /// RegistJsonコマンドの引数object型をRestRequestModel型へ変換する。
        /// </summary>
        /// <param name="argObj">引数</param>
        /// <returns>変換したオブジェクト</returns>
        private RegistJsonRequestModel AnalayzeRegistJsonExecuteArg(object argObj) {
            // 引数が設定されてない場合はエラー
            if (argObj == null) {
                // A null parameter is rejected with ArgumentNullException before any type check;
                // the other helpers in this file follow the same order.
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
                // Positions are 0 ResourcePath and 1 Content (both required), 2 Date, 3 Retain as
                // bool?, and 4 BulkInsert as a string rather than the bool? used by the data-lake
                // RegistJSON. For example, {"logs", "{\"v\":1}", null, true, null} yields Retain
                // true with Date and BulkInsert null.
                throw new ArgumentException();
            }

            // Dateの変換
            string date = Functions.SafeGetArg<string>(argArray, 2, null);

            // Retain情報の変換
            bool? retain = Functions.SafeGetArg<bool?>(argArray, 3, null);

            // BulkInsert情報の変換
            string bulkInsert = Functions.SafeGetArg<string>(argArray, 4, null);

            // 変換したパラメータを設定
            RegistJsonRequestModel restRequest = new RegistJsonRequestModel();
            // Base parameters are set first, then AccessCode. AccessCode comes from the extension,
            // not from the arguments, so every registration request built by this instance carries
            // the same code.
            SetBaseRequestParam(restRequest);
            restRequest.AccessCode = AccessCode;
            restRequest.ResourcePath = resourcePath;
            restRequest.Content = content;
            restRequest.Date = date;
            restRequest.Retain = retain;
            restRequest.BulkInsert = bulkInsert;

            return restRequest;
        }

        /// <summary>
        /// RegistCsvコマンドの引数object型をRestRequestModel型へ変換する。
        /// </summary>
        /// <param name="argObj">引数</param>
        /// <returns>変換したオブジェクト</returns>
        private RegistCsvRequestModel AnalayzeRegistCsvExecuteArg(object argObj) {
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
                // Adds two positions after the shared four: 4 BodySkip as int? and 5 NumConv as
                // bool?. For example, {"t", "a,b", null, false, 1, true} gives BodySkip 1 and
                // NumConv true.
                throw new ArgumentException();
            }

            // Dateの変換
            string date = Functions.SafeGetArg<string>(argArray, 2, null);

            // Retain情報の変換
            bool? retain = Functions.SafeGetArg<bool?>(argArray, 3, null);

            // ボディ行スキップ数の変換
            int? bodySkip = Functions.SafeGetArg<int?>(argArray, 4, null);

            // CSVカンマ区切り時の数値変換機能の変換
            bool? numConv = Functions.SafeGetArg<bool?>(argArray, 5, null);

            // 変換したパラメータを設定
            RegistCsvRequestModel restRequest = new RegistCsvRequestModel();
            // Same base-then-AccessCode order as RegistJson. BodySkip and NumConv stay null when
            // their positions hold null.
            SetBaseRequestParam(restRequest);
            restRequest.AccessCode = AccessCode;
            restRequest.ResourcePath = resourcePath;
            restRequest.Content = content;
            restRequest.Date = date;
            restRequest.Retain = retain;
            restRequest.BodySkip = bodySkip;
            restRequest.NumConv = numConv;

            return restRequest;
        }

        /// <summary>
        /// RegistTxtコマンドの引数object型をRestRequestModel型へ変換する。
        /// </summary>
        /// <param name="argObj">引数</param>
        /// <returns>変換したオブジェクト</returns>
        private RegistTxtRequestModel AnalayzeRegistTxtExecuteArg(object argObj) {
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
                // Uses only the shared layout of path, content, date and retain, and the last two
                // may be null.
                throw new ArgumentException();
            }

            // Dateの変換
            string date = Functions.SafeGetArg<string>(argArray, 2, null);

            // Retain情報の変換
            bool? retain = Functions.SafeGetArg<bool?>(argArray, 3, null);

            // 変換したパラメータを設定
            RegistTxtRequestModel restRequest = new RegistTxtRequestModel();
            SetBaseRequestParam(restRequest);
            restRequest.AccessCode = AccessCode;
            restRequest.ResourcePath = resourcePath;
            restRequest.Content = content;
            restRequest.Date = date;
            restRequest.Retain = retain;

            return restRequest;
        }

        /// <summary>
        /// RegistBinコマンドの引数object型をRestRequestModel型へ変換する。
        /// </summary>
        /// <param name="argObj">引数</param>
        /// <returns>変換したオブジェクト</returns>
        private RegistBinRequestModel AnalayzeRegistBinExecuteArg(object argObj) {
            // 引数が設定されてない場合はエラー
            if (argObj == null) {
                throw new ArgumentNullException();
            }

            // 引数の型が配列型でない場合はエラー
            if ((argObj is System.Array) == false) {
                // A byte[] element inside the outer array is fine, but the outer parameter itself
                // must be an object[] or another reference-type array to survive the cast below.
                throw new ArgumentException();
            }

            // 配列の変換
            object[] argArray = (object[])argObj;

            // ResourcePathの変換
            string resourcePath = Functions.SafeGetArg<string>(argArray, 0, null);

            // MimeTypeの変換
            string mimeType = Functions.SafeGetArg<string>(argArray, 1, null);

            // Contentの変換
            byte[] content = Functions.SafeGetArg<byte[]>(argArray, 2, null);

            // ResourcePath、MimeType、Contentは必須
            if (String.IsNullOrEmpty(resourcePath) || String.IsNullOrEmpty(mimeType) || content == null || content.Length == 0) {
                // Here MimeType takes position 1 and the byte[] Content moves to 2, so Date,
                // Retain and Compression shift to positions 3 to 5. An empty byte array is
                // rejected just like a null one, e.g. {"img", "image/png", new byte[0]} throws
                // ArgumentException.
                throw new ArgumentException();
            }

            // Dateの変換
            string date = Functions.SafeGetArg<string>(argArray, 3, null);

            // Retain情報の変換
            bool? retain = Functions.SafeGetArg<bool?>(argArray, 4, null);

            // 圧縮解凍形式の変換
            string compression = Functions.SafeGetArg<string>(argArray, 5, null);

            // 変換したパラメータを設定
            RegistBinRequestModel restRequest = new RegistBinRequestModel();
            SetBaseRequestParam(restRequest);
            restRequest.AccessCode = AccessCode;
            restRequest.ResourcePath = resourcePath;
            restRequest.MimeType = mimeType;
            restRequest.Content = content;
            restRequest.Date = date;
            restRequest.Retain = retain;
            restRequest.Compression = compression;

            return restRequest;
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
                // Matching is case-insensitive. Fetch has no command variable and, like any other
                // unknown name, throws NotImplementedException, while a null command throws
                // NullReferenceException at this first Equals.
                return new Variables.IdentifierVariable();
            }
            // コマンド：RegistJSON
            else if (command.Equals(Constants.ExecuteCommand.JSON.RegistJson, StringComparison.OrdinalIgnoreCase)) {
                return new Variables.JSON.Normal.RegistJsonVariable();
            }
            // コマンド：RegistCsv
            else if (command.Equals(Constants.ExecuteCommand.JSON.RegistCsv, StringComparison.OrdinalIgnoreCase)) {
                return new Variables.JSON.Normal.RegistCsvVariable();
            }
            // コマンド：RegistTxt
            else if (command.Equals(Constants.ExecuteCommand.JSON.RegistTxt, StringComparison.OrdinalIgnoreCase)) {
                return new Variables.JSON.Normal.RegistTxtVariable();
            }
            // コマンド：RegistBin
            else if (command.Equals(Constants.ExecuteCommand.JSON.Normal.RegistBin, StringComparison.OrdinalIgnoreCase)) {
                return new Variables.JSON.Normal.RegistBinVariable();
            }

            // コマンド名がすべて一致しなかった場合、Exceptionを返す
            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }

        #endregion
    }
}
