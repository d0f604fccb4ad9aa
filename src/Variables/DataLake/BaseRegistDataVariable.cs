/*
 * Base class for data-lake registration variables. FinalInitialize runs the base "@" name check
 * and parses bstrOption. It then builds a Models.DataLake.RegistJSONRequestModel and hands that
 * model to the parent extension's SetBaseRequestParam and then to SetBaseRegistParam. The model
 * built here is always a RegistJSONRequestModel, and it is kept in RequestModel. The parent must
 * be a CaoManagedProvExtension, otherwise the cast throws.
 */
using ORiN2.CAO.Provider.Utility;
using ORiN2.ManagedCaoProvBase;
using System;

namespace CaoProv.PELVITIA.SYNOTO.Variables.DataLake
{
    /// <summary>
    /// RegistTxt()/RegistCsv()/RegistJson()/RegistStream()
    /// </summary>
    abstract class BaseRegistDataVariable : CaoManagedProvVariable
    {
        /// <summary>JSON登録リクエストモデル</summary>
        internal Models.DataLake.RegistJSONRequestModel RequestModel { get; private set; }

        /// <summary>
        /// 各RegistXXXX()インスタンスを生成するときに指定した引数のOptionStringから必須情報を設定する
        /// </summary>
        /// <param name="parser"></param>
        /// <param name="model"></param>
        private void SetBaseRegistParam(OptionStringParser parser, Models.DataLake.RegistDataBaseRequestModel model)
        {
        }

        /// <summary>
        /// LIB的な初期化工程
        /// </summary>
        /// <param name="bstrName">Name プロパティに設定された値</param>
        /// <param name="bstrOption">Option プロパティに設定された値</param>
        /// <param name="parent">オブジェクトの親。本オブジェクトが const CaoController として生成された場合は null</param>
        protected override void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent)
        {
            base.FinalInitialize(bstrName, bstrOption, parent);

            OptionStringParser parser = new OptionStringParser(bstrOption);

            // リクエストに必要な情報を作る
            var model = this.CreateRequestModelFromOptionString(parser);

            // 共通情報をリクエストモデルに設定
            ((CaoManagedProvExtension)parent).Extension.SetBaseRequestParam(model);

            // SetBaseRegistParam has an empty body, so this step reads no Date or other option.
            this.SetBaseRegistParam(parser, model);
        }

        /// <summary>
        /// OptionStringからリクエストモデルの作成を行うロジックを具現化します
        /// </summary>
        protected Models.DataLake.RegistDataBaseRequestModel CreateRequestModelFromOptionString(OptionStringParser parser)
        {
            var model = new Models.DataLake.RegistJSONRequestModel();

            // リソフォルダパス
            string resourcePath = parser[Constants.OptionKey.Variable.DataLake.ResourcePath];
            // The resource path is required. An empty value throws ArgumentException before
            // RequestModel is assigned, so a failed creation leaves RequestModel null.
            if (string.IsNullOrEmpty(resourcePath))
            {
                throw new ArgumentException();
            }
            model.ResourcePath = resourcePath;

            // 一括挿入
            if (parser.ContainsKey(Constants.OptionKey.Variable.DataLake.BulkInsert))
            {
                string s = parser[Constants.OptionKey.Variable.DataLake.BulkInsert];
                bool flg;
                // When the BulkInsert key is present, its value must parse as a bool in any letter
                // case, or ArgumentException is thrown. When the key is absent, BulkInsert keeps
                // its default.
                if (string.IsNullOrEmpty(s) || bool.TryParse(s, out flg) == false)
                {
                    throw new ArgumentException();
                }

                model.BulkInsert = flg;
            }

            // RequestModel is assigned only after every check has passed.
            this.RequestModel = model;

            return model;
        }
    }
}
