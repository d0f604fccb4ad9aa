/*
 * Exposes a record count as a read-only variable. FinalInitialize runs the base "@" check and
 * creates a RetrieveDataCountRequestModel. The parent extension's SetBaseRequestParam fills that
 * model first; the code then requires a resource path and copies an optional filter from
 * bstrOption. Every Value read calls ExecuteManagerBase.RetrieveDataCount with the stored model
 * and a new RestManager, and a write throws.
 */
using ORiN2.CAO.Provider.Utility;
using ORiN2.ManagedCaoProvBase;
using System;

namespace CaoProv.PELVITIA.SYNOTO.Variables.DataLake.RDB
{
    /// <summary>
    /// 件数取得
    /// </summary>
    internal class RetrieveDataCountVariable : CaoManagedProvVariable
    {
        /// <summary>
        /// 件数取得リクエストモデル
        /// </summary>
        internal Models.DataLake.RetrieveDataCountRequestModel RequestModel { get; private set; }

        /// <summary>
        /// LIB的な初期化工程
        /// </summary>
        /// <param name="bstrName">Name プロパティに設定された値</param>
        /// <param name="bstrOption">Option プロパティに設定された値</param>
        /// <param name="parent">オブジェクトの親。本オブジェクトが const CaoController として生成された場合は null</param>
        protected override void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent)
        {
            base.FinalInitialize(bstrName, bstrOption, parent);

            // Shared parameters are applied here before the options are parsed, the reverse of the
            // order in the registration bases. The option values are therefore written last.
            var model = new Models.DataLake.RetrieveDataCountRequestModel();

            // 共通情報をリクエストモデルに設定
            ((CaoManagedProvExtension)parent).Extension.SetBaseRequestParam(model);

            OptionStringParser parser = new OptionStringParser(bstrOption);

            // リソフォルダパス
            string resourcePath = parser[Constants.OptionKey.Variable.DataLake.ResourcePath];
            // An empty resource path throws ArgumentException, and RequestModel is then never
            // assigned.
            if (string.IsNullOrEmpty(resourcePath))
            {
                throw new ArgumentException();
            }
            model.ResourcePath = resourcePath;

            // オーダー対象
            if (parser.ContainsKey(Constants.OptionKey.Variable.DataLake.Filter))
            {
                string filter = parser[Constants.OptionKey.Variable.DataLake.Filter];
                // An absent or empty filter leaves Filter null.
                if (string.IsNullOrEmpty(filter) == false)
                {
                    model.Filter = filter;
                }
            }

            this.RequestModel = model;
        }

        /// <summary>
        /// オブジェクトを取得します。
        /// </summary>
        public override object Value
        {
            get
            {
                // Nothing is cached, so each read makes a fresh call with a new RestManager
                // instance.
                return Manager.DataLake.ExecuteManagerBase.RetrieveDataCount(this.RequestModel, new Manager.DataLake.RDB.RestManager());
            }
            set
            {
                throw new NotImplementedException();
            }
        }
    }
}
