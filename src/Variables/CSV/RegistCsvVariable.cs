/*
 * Registers CSV content. At creation it builds a Models.CSV.RegistCsvRequestModel from the option
 * string. A table ID is required; the FormatCheck and DataHeader flags and three free-text options
 * are optional. Each Value assignment stores the text as the model's Content and passes that same
 * model to Manager.CSV.ExecuteManager.RegistCsv. Reading Value throws NotImplementedException.
 */
using ORiN2.CAO.Provider.Utility;
using System;

namespace CaoProv.PELVITIA.SYNOTO.Variables.CSV
{
    /// <summary>
    /// RegistCsv
    /// </summary>
    internal class RegistCsvVariable : BaseRegistDataVariable
    {
        /// <summary>共通csvデータ登録リクエストモデル</summary>
        internal Models.CSV.RegistCsvRequestModel RequestModel { get; private set; }

        /// <summary>
        /// リクエストモデルを作成する
        /// </summary>
        /// <param name="parser">Optionを紐解くためのもの</param>
        /// <returns></returns>
        protected override Models.CSV.RegistDataBaseRequestModel CreateRequestModelFromOptionString(OptionStringParser parser)
        {
            var model = new Models.CSV.RegistCsvRequestModel();

            // 表ID
            string tableID = parser[Constants.OptionKey.Variable.CSV.TableID];
            // An empty table ID throws ArgumentException, so this variable cannot be created
            // without one.
            if (string.IsNullOrEmpty(tableID))
            {
                throw new ArgumentException();
            }
            model.TableID = tableID;

            // 任意指定
            if (parser.ContainsKey(Constants.OptionKey.Variable.CSV.FormatCheck))
            {
                string s = parser[Constants.OptionKey.Variable.CSV.FormatCheck];
                bool flg;
                // bool.TryParse accepts "true" or "false" in any letter case. When the key is
                // present, a value such as "1", "yes" or an empty string throws rather than being
                // ignored.
                if (string.IsNullOrEmpty(s) || bool.TryParse(s, out flg) == false)
                {
                    throw new ArgumentException();
                }

                model.FormatCheck = flg;
            }

            // 任意指定
            if (parser.ContainsKey(Constants.OptionKey.Variable.CSV.DataHeader))
            {
                string s = parser[Constants.OptionKey.Variable.CSV.DataHeader];
                bool flg;
                if (string.IsNullOrEmpty(s) || bool.TryParse(s, out flg) == false)
                {
                    throw new ArgumentException();
                }

                model.DataHeader = flg;
            }

            // 任意指定
            if (parser.ContainsKey(Constants.OptionKey.Variable.CSV.Option1))
            {
                // 型チェックしなくてよい
                string s = parser[Constants.OptionKey.Variable.CSV.Option1];
                // Free-text options are copied without any check. An empty value leaves the field
                // unset instead of storing an empty string.
                if (string.IsNullOrEmpty(s) == false)
                {
                    model.Option1 = s;
                }
            }

            // 任意指定
            if (parser.ContainsKey(Constants.OptionKey.Variable.CSV.Option2))
            {
                // 型チェックしなくてよい
                string s = parser[Constants.OptionKey.Variable.CSV.Option2];
                if (string.IsNullOrEmpty(s) == false)
                {
                    model.Option2 = s;
                }
            }

            // 任意指定
            if (parser.ContainsKey(Constants.OptionKey.Variable.CSV.Option3))
            {
                // 型チェックしなくてよい
                string s = parser[Constants.OptionKey.Variable.CSV.Option3];
                if (string.IsNullOrEmpty(s) == false)
                {
                    model.Option3 = s;
                }
            }

            // The model is kept so the Value setter can reuse it. The base class then passes this
            // same instance to SetBaseRequestParam and writes Date into it.
            this.RequestModel = model;

            return model;
        }

        /// <summary>
        /// 値
        /// </summary>
        public override object Value
        {
            get
            {
                throw new NotImplementedException();
            }
            // Each set overwrites Content on the one kept model. Consecutive writes therefore send
            // the latest text, and every other option stays as it was parsed at creation.
            set
            {
                // 一応
                string setValue = Convert.ToString(value);
                // Convert.ToString turns null into an empty string, so both null and "" throw
                // InvalidOperationException before any request is made.
                if (string.IsNullOrEmpty(setValue))
                {
                    throw new InvalidOperationException();
                }

                // セットしたい情報を作ったリクエストモデルにセット
                this.RequestModel.Content = setValue;

                // 当ロジックを実行
                Manager.CSV.ExecuteManager.RegistCsv(this.RequestModel);
            }
        }
    }
}
