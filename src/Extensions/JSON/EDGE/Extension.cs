/*
 * Implements the JSON EDGE extension: a generic Fetch command plus RegistJson, RegistCsv and
 * RegistTxt upload commands, each upload also reachable as an @-prefixed variable. Execute matches
 * the command name case-insensitively and converts the script's argument array into a request
 * model. It fills the connection settings through SetBaseRequestParam and hands the model to a
 * manager. Fetch returns the raw HTTP result, while the three Regist commands return null. Option
 * parsing is inherited from ExtensionJsonBase and runs inside the base constructor, before this
 * class's constructor assigns the tenant ID.
 */
using System;
using System.Linq;
using ORiN2.CAO.Provider.Utility;
using ORiN2.ManagedCaoProvBase;
using CaoProv.PELVITIA.SYNOTO.Manager.JSON.EDGE;
using CaoProv.PELVITIA.SYNOTO.Models.JSON;
using CaoProv.PELVITIA.SYNOTO.Models.JSON.EDGE;

namespace CaoProv.PELVITIA.SYNOTO.Extensions.JSON.EDGE
{
    internal class Extension : ExtensionJsonBase
    {
        internal Extension(string option, CaoManagedProvBase parent) : base(option, parent)
        {
            // Assigned after the base constructor has already parsed the options, so every
            // instance gets the default tenant ID and no option key changes it here.
            this.TenantID = Constants.DefaultValue.Extension.JSON.EDGE.TenantID;
        }

        protected override void InitializeSystemVariableMap()
        {
            string[] systemVariables = new string[] 
                { 
                    Constants.VariableName.ID, 
                    Constants.ExecuteCommand.JSON.RegistJson, 
                    Constants.ExecuteCommand.JSON.RegistCsv, 
                    Constants.ExecuteCommand.JSON.RegistTxt 
                };
            // Each name gets an @ prefix before it is stored; Fetch is not in this table, so
            // GetVariableNames does not list it.
            this.SystemVariableMap = systemVariables.Select(w => new SystemVariableInfo(ParentObjectType.Extension, "@" + w)).ToDictionary(w => w, w => w);
        }

        public override object Execute(string command, object param)
        {
            if (!string.IsNullOrWhiteSpace(command))
            {
                // The comparison ignores case, so any casing of a command name selects the same
                // branch.
                if (command.Equals(Constants.ExecuteCommand.JSON.Fetch, StringComparison.OrdinalIgnoreCase))
                {
                    // Fetchコマンド共通処理
                    FetchRequestModel model = this.AnalayzeFetchExecuteArg(param);

                    // A fresh EDGE RestManager is created for each call and passed to the shared
                    // JSON Fetch helper.
                    var response = Manager.JSON.ExecuteManagerBase.Fetch(model, new RestManager());
                    
                    // 返却用
                    object[] retObjs = new object[] { response.StatusCode, response.Headers.ToString(), response.Content };
                    return retObjs;
                }
                else if (command.Equals(Constants.ExecuteCommand.JSON.RegistJson, StringComparison.OrdinalIgnoreCase))
                {
                    RegistJsonRequestModel model = this.AnalayzeRegistJsonExecuteArg(param);
                    // Null is returned once the manager call completes; errors raised by the
                    // manager propagate as exceptions.
                    ExecuteManager.RegistJson(model);
                    return null;
                }
                else if (command.Equals(Constants.ExecuteCommand.JSON.RegistCsv, StringComparison.OrdinalIgnoreCase))
                {
                    RegistCsvRequestModel model = this.AnalayzeRegistCsvExecuteArg(param);
                    ExecuteManager.RegistCsv(model);
                    return null;
                }
                else if (command.Equals(Constants.ExecuteCommand.JSON.RegistTxt, StringComparison.OrdinalIgnoreCase))
                {
                    RegistTxtRequestModel model = this.AnalayzeRegistTxtExecuteArg(param);
                    ExecuteManager.RegistTxt(model);
                    return null;
                }
            }

            // Reached for a null, blank or unrecognised command.
            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }

        private RegistJsonRequestModel AnalayzeRegistJsonExecuteArg(object argObj)
        {
            if (argObj == null) throw new ArgumentNullException();
            // The argument must be an array, and its elements are then read by position.
            if (!(argObj is Array)) throw new ArgumentException();
            object[] obs = (object[])argObj;

            // パラメータ
            string resourcePathArg = Functions.SafeGetArg<string>(obs, 0, null);
            string contentArg = Functions.SafeGetArg<string>(obs, 1, null);
            // Slot 0 is the resource path and slot 1 the content, and both must be non-empty
            // strings; slot 2, the date, is read with a null default, so {"path", "{}"} gives a
            // model whose Date is null.
            if (string.IsNullOrEmpty(resourcePathArg) || string.IsNullOrEmpty(contentArg)) throw new ArgumentException();
            string dateArg = Functions.SafeGetArg<string>(obs, 2, null);

            // パラメータ変換
            RegistJsonRequestModel requestModel = new RegistJsonRequestModel();
            // The common connection fields are filled first, and the command-specific fields are
            // then set on top.
            this.SetBaseRequestParam(requestModel);
            requestModel.AccessCode = AccessCode;
            requestModel.ResourcePath = resourcePathArg;
            requestModel.Content = contentArg;
            requestModel.Date = dateArg;
            return requestModel;
        }

        private RegistCsvRequestModel AnalayzeRegistCsvExecuteArg(object argObj)
        {
            if (argObj == null) throw new ArgumentNullException();
            if (!(argObj is Array)) throw new ArgumentException();
            object[] obs = (object[])argObj;

            // パラメータ
            string resourcePathArg = Functions.SafeGetArg<string>(obs, 0, null);
            string contentArg = Functions.SafeGetArg<string>(obs, 1, null);
            if (string.IsNullOrEmpty(resourcePathArg) || string.IsNullOrEmpty(contentArg)) throw new ArgumentException();
            string dateArg = Functions.SafeGetArg<string>(obs, 2, null);
            // Slots 3 and 4 are optional and read with null defaults: the nullable BodySkip and
            // NumConv values.
            int? bodySkipArg = Functions.SafeGetArg<int?>(obs, 3, null);
            bool? numConvArg = Functions.SafeGetArg<bool?>(obs, 4, null);

            // パラメータ変換
            RegistCsvRequestModel requestModel = new RegistCsvRequestModel();
            this.SetBaseRequestParam(requestModel);
            requestModel.AccessCode = AccessCode;
            requestModel.ResourcePath = resourcePathArg;
            requestModel.Content = contentArg;
            requestModel.Date = dateArg;
            requestModel.BodySkip = bodySkipArg;
            requestModel.NumConv = numConvArg;
            return requestModel;
        }

        private RegistTxtRequestModel AnalayzeRegistTxtExecuteArg(object argObj)
        {
            if (argObj == null) throw new ArgumentNullException();
            if (!(argObj is Array)) throw new ArgumentException();
            object[] obs = (object[])argObj;

            // パラメータ
            string resourcePathArg = Functions.SafeGetArg<string>(obs, 0, null);
            string contentArg = Functions.SafeGetArg<string>(obs, 1, null);
            // Same layout as RegistJson: the path and content are required and the date is
            // optional.
            if (string.IsNullOrEmpty(resourcePathArg) || string.IsNullOrEmpty(contentArg)) throw new ArgumentException();
            string dateArg = Functions.SafeGetArg<string>(obs, 2, null);

            // パラメータ変換
            RegistTxtRequestModel requestModel = new RegistTxtRequestModel();
            this.SetBaseRequestParam(requestModel);
            requestModel.AccessCode = AccessCode;
            requestModel.ResourcePath = resourcePathArg;
            requestModel.Content = contentArg;
            requestModel.Date = dateArg;
            return requestModel;
        }

        /// <summary>
        /// Receives the name already stripped of @ and upper-cased by ExtensionBase, and matching
        /// ignores case; Fetch has no variable, so it falls to the final branch.
        /// </summary>
        protected override CaoManagedProvVariable CreateCommandVariable(string command)
        {
            if (command.Equals(Constants.VariableName.ID, StringComparison.OrdinalIgnoreCase))
            {
                return new Variables.IdentifierVariable();
            }
            else if (command.Equals(Constants.ExecuteCommand.JSON.RegistJson, StringComparison.OrdinalIgnoreCase))
            {
                return new Variables.JSON.EDGE.RegistJsonVariable();
            }
            else if (command.Equals(Constants.ExecuteCommand.JSON.RegistCsv, StringComparison.OrdinalIgnoreCase))
            {
                return new Variables.JSON.EDGE.RegistCsvVariable();
            }
            else if (command.Equals(Constants.ExecuteCommand.JSON.RegistTxt, StringComparison.OrdinalIgnoreCase))
            {
                return new Variables.JSON.EDGE.RegistTxtVariable();
            }
            else
            {
                throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
            }
        }
    }
}
