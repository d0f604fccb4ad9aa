using System;
using ORiN2.CAO.Provider.Utility;
using ORiN2.ManagedCaoProvBase;

namespace CaoProv.PELVITIA.SYNOTO.Variables.DataLake.NoSQL
{
    /// <summary>
    /// 取得可能な蓄積データ件数参照するメソッド実装するクラス。
    /// </summary>
    internal class RetrieveDataCountVariable : CaoManagedProvVariable
    {
        /// <summary>
        /// Managerに渡す情報が保持されたModelを取得します。
        /// </summary>
        internal Models.DataLake.RetrieveDataCountRequestModel RequestModel { get; private set; }

        /// <summary>
        /// Variableの初期化時に呼ばれます。
        /// </summary>
        protected override void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent)
        {
            base.FinalInitialize(bstrName, bstrOption, parent);
            // Common settings are captured here once, at variable creation.
            var reqModel = new Models.DataLake.RetrieveDataCountRequestModel(); //Managerに渡す情報
            ((CaoManagedProvExtension)parent).Extension.SetBaseRequestParam(reqModel); //Extensionからリクエスト共通情報をコピー
            //オプション文字列を解析
            OptionStringParser optPar = new OptionStringParser(bstrOption);
            var resourcePath = optPar[Constants.OptionKey.Variable.DataLake.ResourcePath];
            if (string.IsNullOrEmpty(resourcePath))
            {
                throw new ArgumentException();
            }
            reqModel.ResourcePath = resourcePath;
            // An empty filter value is ignored, so every record is counted.
            if (optPar.ContainsKey(Constants.OptionKey.Variable.DataLake.Filter))
            {
                var filter = optPar[Constants.OptionKey.Variable.DataLake.Filter];
                if (string.IsNullOrEmpty(filter) == false)
                {
                    reqModel.Filter = filter;
                }
            }
            // RequestModel stays null if any check above throws.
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
                // Each read performs a new count request through the NoSQL REST manager.
                return Manager.DataLake.ExecuteManagerBase.RetrieveDataCount(this.RequestModel, new Manager.DataLake.NoSQL.RestManager());
            }
            set
            {
                throw new NotImplementedException();
            }
        }
    }
}
