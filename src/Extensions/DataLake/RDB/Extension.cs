/*
 * Serves the RDB flavour of the DataLake API. Execute matches a command name, parses the
 * positional argument array into a request model, and passes the model with a new RestManager to
 * an execute manager, returning its result or null for write commands. Every parser calls
 * SetBaseRequestParam before copying command arguments, so each model carries the controller's
 * connection settings plus this extension's credentials. CreateCommandVariable maps names to
 * variable objects for only some of the commands. Unrecognized names throw NotImplementedException
 * on both paths.
 */
using System;
using ORiN2.ManagedCaoProvBase;
using CaoProv.PELVITIA.SYNOTO.Models.DataLake.RDB;
using CaoProv.PELVITIA.SYNOTO.Manager.DataLake.RDB;
using CaoProv.PELVITIA.SYNOTO.Variables.DataLake.RDB;
using CaoProv.PELVITIA.SYNOTO.Models.DataLake;
using CaoProv.PELVITIA.SYNOTO.Manager.DataLake;

namespace CaoProv.PELVITIA.SYNOTO.Extensions.DataLake.RDB
{
    /// <summary>
    /// Derives from ExtensionDataLakeBase, which supplies the parsers this class calls but doesn't
    /// define: RegistJson, RetrieveDataCount, UpdateData and DeleteData. It also supplies the
    /// TenantID, APIVersion, UserID, Password and APIKey values.
    /// </summary>
    class Extension : ExtensionDataLakeBase
    {
        internal Extension(string option, CaoManagedProvBase parent)
            : base(option, parent)
        {
        }

        /// <summary>
        /// Checks the command against each name in a fixed order with OrdinalIgnoreCase, and the
        /// first match wins. For example, "retrievedata" reaches the RetrieveData branch. A null or
        /// whitespace command skips every branch and throws.
        /// </summary>
        public override object Execute(string command, object param)
        {
            if (!string.IsNullOrWhiteSpace(command))
            {
                // RegistJson
                if (command.Equals(Constants.ExecuteCommand.DataLake.RegistJSON, StringComparison.OrdinalIgnoreCase))
                {
                    var model = this.AnalyzeRegistJsonExecuteArg(param);
                    // A new RestManager is created for every call, so no request state carries
                    // over between commands.
                    ExecuteManagerBase.RegistJson(model, new RestManager());
                    return null;
                }

                // ReferenceLatestData
                if (command.Equals(Constants.ExecuteCommand.DataLake.ReferenceLatestData, StringComparison.OrdinalIgnoreCase))
                {
                    var model = this.AnalyzeReferenceLatestDataExecuteArg(param);
                    // Latest, past and range reads go through the RDB-specific ExecuteManager.
                    // Registration, count, update and delete use the shared ExecuteManagerBase.
                    return ExecuteManager.ReferenceLatestData(model, new RestManager());
                }

                // ReferencePastData
                if (command.Equals(Constants.ExecuteCommand.DataLake.ReferencePastData, StringComparison.OrdinalIgnoreCase))
                {
                    var model = this.AnalyzeReferencePastDataExecuteArg(param);
                    return ExecuteManager.ReferencePastData(model, new RestManager());
                }

                // RetrieveData
                if (command.Equals(Constants.ExecuteCommand.DataLake.RetrieveData, StringComparison.OrdinalIgnoreCase))
                {
                    var model = this.AnalyzeRetrieveDataExecuteArg(param);
                    return ExecuteManager.RetrieveData(model, new RestManager());
                }

                // RetrieveDataCount
                if (command.Equals(Constants.ExecuteCommand.DataLake.RetrieveDataCount, StringComparison.OrdinalIgnoreCase))
                {
                    var model = this.AnalyzeRetrieveDataCountExecuteArg(param);
                    return ExecuteManagerBase.RetrieveDataCount(model, new RestManager());
                }

                // UpdateData
                if (command.Equals(Constants.ExecuteCommand.DataLake.UpdateData, StringComparison.OrdinalIgnoreCase))
                {
                    var model = this.AnalyzeUpdateDataExecuteArg(param);
                    ExecuteManagerBase.UpdateData(model, new RestManager());
                    return null;
                }

                // DeleteData
                if (command.Equals(Constants.ExecuteCommand.DataLake.DeleteData, StringComparison.OrdinalIgnoreCase))
                {
                    var model = this.AnalyzeDeleteDataExecuteArg(param);
                    ExecuteManagerBase.DeleteData(model, new RestManager());
                    return null;
                }
            }
            // Reached for null, blank or unrecognized command names.
            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// ReferenceLatestData用モデル生成
        /// </summary>
        /// <param name="argObj"></param>
        /// <returns></returns>
        private ReferenceLatestDataRequestModel AnalyzeReferenceLatestDataExecuteArg(object argObj)
        {
            // Expected layout is [0] resource path (required), [1] Accept string, [2] Doublequote
            // bool. The cast below needs an object array, so an int[] passes the Array check but
            // fails the cast. new object[] {"t"} gives path "t" with Accept and Doublequote null,
            // because SafeGetArg returns the default for missing indexes.
            if (argObj == null) { throw new ArgumentNullException(); }
            if (!(argObj is Array)) { throw new ArgumentException(); }

            var args = (object[])argObj;

            var path = Functions.SafeGetArg<string>(args, 0, null);
            if (string.IsNullOrEmpty(path)) { throw new ArgumentException(); }
            var accept = Functions.SafeGetArg<string>(args, 1, null);
            // Must be a boxed bool or missing. A string such as "true" fails the cast in
            // SafeGetArg with InvalidCastException.
            var doublequote = Functions.SafeGetArg<bool?>(args, 2, null);

            var model = new ReferenceLatestDataRequestModel();
            this.SetBaseRequestParam(model);
            model.ResourcePath = path;
            model.Accept = accept;
            model.Doublequote = doublequote;

            return model;
        }

        /// <summary>
        /// ReferencePastData用モデル生成
        /// </summary>
        /// <param name="argObj"></param>
        /// <returns></returns>
        private ReferencePastDataRequestModel AnalyzeReferencePastDataExecuteArg(object argObj)
        {
            if (argObj == null) { throw new ArgumentNullException(); }
            if (!(argObj is Array)) { throw new ArgumentException(); }

            var args = (object[])argObj;

            var path = Functions.SafeGetArg<string>(args, 0, null);
            var date = Functions.SafeGetArg<string>(args, 1, null);
            // Both path and date are required. An empty string counts as missing because
            // SafeGetArg returns the null default for "".
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(date)) { throw new ArgumentException(); }
            var accept = Functions.SafeGetArg<string>(args, 2, null);
            var doublequote = Functions.SafeGetArg<bool?>(args, 3, null);

            var model = new ReferencePastDataRequestModel();
            this.SetBaseRequestParam(model);
            model.ResourcePath = path;
            model.Date = date;
            model.Accept = accept;
            model.Doublequote = doublequote;

            return model;
        }

        /// <summary>
        /// RetrieveData用モデル生成
        /// </summary>
        /// <param name="argObj"></param>
        /// <returns></returns>
        private RetrieveDataRequestModel AnalyzeRetrieveDataExecuteArg(object argObj)
        {
            if (argObj == null) { throw new ArgumentNullException(); }
            if (!(argObj is Array)) { throw new ArgumentException(); }

            var args = (object[])argObj;

            var path = Functions.SafeGetArg<string>(args, 0, null);
            if (string.IsNullOrEmpty(path)) { throw new ArgumentException(); }
            var accept = Functions.SafeGetArg<string>(args, 1, null);
            var doublequote = Functions.SafeGetArg<bool?>(args, 2, null);
            // Indexes 3 to 5 are filter, top and skip; top and skip must be boxed ints. For
            // example, {"t", null, null, null, 10} gives Top 10 and Skip null.
            var filter = Functions.SafeGetArg<string>(args, 3, null);
            var top = Functions.SafeGetArg<int?>(args, 4, null);
            var skip = Functions.SafeGetArg<int?>(args, 5, null);

            var model = new RetrieveDataRequestModel();
            this.SetBaseRequestParam(model);
            model.ResourcePath = path;
            model.Accept = accept;
            model.Doublequote = doublequote;
            model.Filter = filter;
            model.Top = top;
            model.Skip = skip;

            return model;
        }

        /// <summary>
        /// 対応BaseRequestModelデータ設定
        /// </summary>
        /// <param name="model"></param>
        public override void SetBaseRequestParam(Models.BaseRequestModelCore model)
        {
            // Requires the DataLake BaseRequestModel, not just the core type, because the DataLake
            // fields assigned below live there.
            if (!(model is BaseRequestModel)) { throw new ArgumentException(); }
            var dataLakeModel = model as BaseRequestModel;
            // Expects the parent to be a CaoManagedProvController; otherwise parent is null and
            // the next line throws.
            var parent = this._parent as CaoManagedProvController;

            // Connection settings come from the controller and identity settings from this
            // extension, so two extensions under one controller share proxy and timeout but not
            // credentials.
            dataLakeModel.BaseURL = parent.BaseURL;
            dataLakeModel.TenantID = this.TenantID;
            dataLakeModel.APIVersion = this.APIVersion;
            dataLakeModel.UserID = this.UserID;
            dataLakeModel.Password = this.Password;
            dataLakeModel.APIKey = this.APIKey;
            dataLakeModel.Timeout = parent.Timeout;
            dataLakeModel.ProxyServer = parent.ProxyServer;
            dataLakeModel.ProxyPort = parent.ProxyPort;
            dataLakeModel.ProxyUserName = parent.ProxyUserName;
            dataLakeModel.ProxyPassword = parent.ProxyPassword;
            dataLakeModel.Insecure = parent.Insecure;
        }

        /// <summary>
        /// 各ラベル用CaoVariable派生クラス生成
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        protected override CaoManagedProvVariable CreateCommandVariable(string command)
        {
            // Checks ID first and then three command names. ReferencePastData, RetrieveData,
            // UpdateData and DeleteData have no variable and fall through to the throw. A null
            // command throws NullReferenceException here.
            if (command.Equals(Constants.VariableName.ID, StringComparison.OrdinalIgnoreCase))
            {
                return new Variables.IdentifierVariable();
            }
            else if (command.Equals(Constants.ExecuteCommand.DataLake.RegistJSON, StringComparison.OrdinalIgnoreCase))
            {
                return new RegistJsonVariable();
            }
            else if (command.Equals(Constants.ExecuteCommand.DataLake.ReferenceLatestData, StringComparison.OrdinalIgnoreCase))
            {
                return new ReferenceLatestDataVariable();
            }
            else if (command.Equals(Constants.ExecuteCommand.DataLake.RetrieveDataCount, StringComparison.OrdinalIgnoreCase))
            {
                return new RetrieveDataCountVariable();
            }

            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }
    }
}
