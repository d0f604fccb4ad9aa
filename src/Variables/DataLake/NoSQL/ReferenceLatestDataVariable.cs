/*
 * Reads the latest data of one data lake resource each time Value is read. FinalInitialize must
 * run first: it lets the parent's extension fill the shared connection fields, then takes the
 * resource path from the option string. Only after both steps does it store the model in
 * RequestModel. Each read passes that model, with a new NoSQL RestManager, to
 * ExecuteManager.ReferenceLatestData.
 */
using CaoProv.PELVITIA.SYNOTO.Error;
using CaoProv.PELVITIA.SYNOTO.Models.DataLake.NoSQL;
using CaoProv.PELVITIA.SYNOTO.Manager.DataLake.NoSQL;
using ORiN2.CAO.Provider;
using ORiN2.ManagedCaoProvBase;

namespace CaoProv.PELVITIA.SYNOTO.Variables.DataLake.NoSQL
{
    /// <summary>
    /// (No)SQLリソースの最新データ参照変数（※3.2.11対応版）
    /// </summary>
    internal class ReferenceLatestDataVariable : CaoManagedProvVariable
    {
        /// <summary>
        /// リクエストモデル
        /// </summary>
        internal ReferenceLatestDataRequestModel RequestModel { get; private set; }

        /// <summary>
        /// Base initialization runs before the model is built, so the variable's name and option
        /// are set up first.
        /// </summary>
        protected override void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent)
        {
            // The parent is cast to CaoManagedProvExtension, so a parent of any other type throws
            // InvalidCastException.
            base.FinalInitialize(bstrName, bstrOption, parent);

            ReferenceLatestDataRequestModel requestModel = new ReferenceLatestDataRequestModel();
            // マシン共通のパラメータを設定
            ((CaoManagedProvExtension)parent).Extension.SetBaseRequestParam(requestModel);

            // リソースパスをオプションから取得・再設定 
            ORiN2.CAO.Provider.Utility.OptionStringParser op = new ORiN2.CAO.Provider.Utility.OptionStringParser(bstrOption);
            // The option string is parsed with ORiN2's OptionStringParser, and the resource path
            // is looked up by its key.
            string resourcePath = op[Constants.OptionKey.Variable.DataLake.ResourcePath];
            // A missing or empty path makes initialization fail with ArgumentException, so
            // RequestModel is never set.
            if (string.IsNullOrEmpty(resourcePath))
            {
                throw new System.ArgumentException();
            }
            requestModel.ResourcePath = resourcePath;
            // RequestModel is assigned only after every check has passed.
            RequestModel = requestModel;
        }
        
        public override object Value
        { 
            get
            {
                // A new RestManager is created on every read, so no credentials or headers carry
                // over from one read to the next.
                return ExecuteManager.ReferenceLatestData(this.RequestModel, new Manager.DataLake.NoSQL.RestManager());
            }
            set { throw new System.NotImplementedException(); }
        }
    }
}
