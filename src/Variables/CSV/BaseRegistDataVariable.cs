/*
 * Base class for CSV registration variables. FinalInitialize first runs the base "@" name check
 * and then parses bstrOption. It then lets the subclass build its request model, passes that model
 * to the parent extension's SetBaseRequestParam, and finally copies an optional Date option into
 * it. The parent must be a CaoManagedProvExtension; a parent of any other type makes the cast
 * throw InvalidCastException.
 */
using ORiN2.CAO.Provider.Utility;
using ORiN2.ManagedCaoProvBase;

namespace CaoProv.PELVITIA.SYNOTO.Variables.CSV
{
    /// <summary>
    /// RegistCsv()
    /// </summary>
    abstract class BaseRegistDataVariable : CaoManagedProvVariable
    {
        /// <summary>
        /// OptionStringからリクエストモデルの作成を行うロジックを具現化します
        /// </summary>
        protected abstract Models.CSV.RegistDataBaseRequestModel CreateRequestModelFromOptionString(OptionStringParser parser);

        /// <summary>
        /// 各RegistXXXX()インスタンスを生成するときに指定した引数のOptionStringから必須情報を設定する
        /// </summary>
        /// <param name="parser"></param>
        /// <param name="model"></param>
        private void SetBaseRegistParam(OptionStringParser parser, Models.CSV.RegistDataBaseRequestModel model)
        {
            // An absent or empty Date option leaves model.Date untouched. A non-empty Date is
            // written after SetBaseRequestParam, so it is the last value set.
            if (parser.ContainsKey(Constants.OptionKey.Variable.Date))
            {
                string s = parser[Constants.OptionKey.Variable.Date];
                if (string.IsNullOrEmpty(s) == false)
                {
                    model.Date = s;
                }
            }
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

            // Date情報を載せて、リクエストモデルに設定
            this.SetBaseRegistParam(parser, model);
        }
    }
}
