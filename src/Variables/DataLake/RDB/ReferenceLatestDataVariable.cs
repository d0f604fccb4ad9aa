using System;
using ORiN2.CAO.Provider.Utility;
using ORiN2.ManagedCaoProvBase;

namespace CaoProv.PELVITIA.SYNOTO.Variables.DataLake.RDB
{
    /// <summary>
    /// 最新データを参照するメソッドを実装するクラス。
    /// </summary>
    internal class ReferenceLatestDataVariable : CaoManagedProvVariable
    {
        /// <summary>
        /// Managerに渡す情報が保持されたModelを取得します。
        /// </summary>
        internal Models.DataLake.RDB.ReferenceLatestDataRequestModel RequestModel { get; private set; }

        /// <summary>
        /// Variableの初期化時に呼ばれます。
        /// </summary>
        protected override void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent)
        {
            base.FinalInitialize(bstrName, bstrOption, parent);
            // Common request settings are copied once at creation, so later changes on the
            // extension do not reach this variable.
            var reqModel = new Models.DataLake.RDB.ReferenceLatestDataRequestModel(); //Managerに渡す情報
            ((CaoManagedProvExtension)parent).Extension.SetBaseRequestParam(reqModel); //Extensionからリクエスト共通情報をコピー
            //オプション文字列を解析
            OptionStringParser optPar = new OptionStringParser(bstrOption);
            var resourcePath = optPar[Constants.OptionKey.Variable.DataLake.ResourcePath];
            if (string.IsNullOrEmpty(resourcePath))
            {
                throw new ArgumentException();
            }
            reqModel.ResourcePath = resourcePath;
            // An Accept key with an empty value is ignored, leaving the header unset.
            if (optPar.ContainsKey(Constants.OptionKey.Variable.DataLake.RDB.Accept))
            {
                var accept = optPar[Constants.OptionKey.Variable.DataLake.RDB.Accept];
                if (string.IsNullOrEmpty(accept) == false)
                {
                    reqModel.Accept = accept;
                }
            }
            if (optPar.ContainsKey(Constants.OptionKey.Variable.DataLake.RDB.Doublequote))
            {
                var doublequote = optPar[Constants.OptionKey.Variable.DataLake.RDB.Doublequote];
                bool doublequoteBool;
                // Doublequote must parse as a boolean; an empty or unparsable value fails
                // initialization.
                if (string.IsNullOrEmpty(doublequote) || bool.TryParse(doublequote, out doublequoteBool) == false)
                {
                    throw new ArgumentException();
                }
                reqModel.Doublequote = doublequoteBool;
            }
            // The model is stored only after every option has been validated, so a failed
            // initialization leaves RequestModel null.
            this.RequestModel = reqModel;
        }

        /// <summary>
	    /// CAOの変数にデータが書き込まれたときに呼ばれます。
	    /// Extensionは、変数データを構成または保存するのに使われます。
	    /// </summary>
	    public override object Value
        {
            get
            {
                // Every read sends a new GET request with a fresh REST manager; nothing is cached
                // between reads.
                return Manager.DataLake.RDB.ExecuteManager.ReferenceLatestData(this.RequestModel, new Manager.DataLake.RDB.RestManager());
            }
            set
            {
                // This variable is read-only.
                throw new NotImplementedException();
            }
        }
    }
}
