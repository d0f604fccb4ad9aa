/*
 * Registers CSV text through the JSON-namespace path. Creation builds a
 * Models.JSON.Normal.RegistCsvRequestModel that requires a resource path and accepts optional
 * Retain, BodySkip and NumConv options. Every Value assignment sends the assigned text through
 * Manager.JSON.Normal.ExecuteManager.RegistCsv, and reading Value throws.
 */
using ORiN2.CAO.Provider.Utility;
using System;

namespace CaoProv.PELVITIA.SYNOTO.Variables.JSON.Normal
{
    /// <summary>
    /// RegistCsv
    /// </summary>
    internal class RegistCsvVariable : BaseRegistDataVariable
    {
        /// <summary>共通csvデータ登録リクエストモデル</summary>
        internal Models.JSON.Normal.RegistCsvRequestModel RequestModel { get; private set; }

        /// <summary>
        /// リクエストモデルを作成する
        /// </summary>
        /// <param name="parser">Optionを紐解くためのもの</param>
        /// <returns></returns>
        protected override Models.JSON.RegistDataBaseRequestModel CreateRequestModelFromOptionString(OptionStringParser parser)
        {
            var model = new Models.JSON.Normal.RegistCsvRequestModel();

            // リソフォルダパス
            string resourcePath = parser[Constants.OptionKey.Variable.JSON.ResourcePath];
            // An empty resource path throws ArgumentException, and the variable is not created.
            if (string.IsNullOrEmpty(resourcePath))
            {
                throw new ArgumentException();
            }
            model.ResourcePath = resourcePath;

            // 任意指定
            if (parser.ContainsKey(Constants.OptionKey.Variable.JSON.Normal.Retain))
            {
                string s = parser[Constants.OptionKey.Variable.JSON.Normal.Retain];
                bool flg;
                // When its key is present, Retain must parse as a bool; an empty value throws
                // instead of leaving Retain null.
                if (string.IsNullOrEmpty(s) || bool.TryParse(s, out flg) == false)
                {
                    throw new ArgumentException();
                }

                model.Retain = flg;
            }

            // 任意指定
            if (parser.ContainsKey(Constants.OptionKey.Variable.JSON.BodySkip))
            {
                string s = parser[Constants.OptionKey.Variable.JSON.BodySkip];
                int count;
                // BodySkip must be a positive int. "3" stores 3, while "0", "-1", "2.5" or "abc"
                // throw ArgumentException, and so does a number beyond the int range.
                if (string.IsNullOrEmpty(s) || int.TryParse(s, out count) == false || count <= 0)
                {
                    throw new ArgumentException();
                }

                model.BodySkip = count;
            }

            // 任意指定
            if (parser.ContainsKey(Constants.OptionKey.Variable.JSON.NumConv))
            {
                string s = parser[Constants.OptionKey.Variable.JSON.NumConv];
                bool flg;
                // NumConv follows the same rules as Retain. When a key is absent, its nullable
                // field stays null.
                if (string.IsNullOrEmpty(s) || bool.TryParse(s, out flg) == false)
                {
                    throw new ArgumentException();
                }

                model.NumConv = flg;
            }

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
            // Each write replaces Content on the kept model and sends it again with the options
            // parsed at creation.
            set
            {
                // 一応
                string setValue = Convert.ToString(value);
                // Convert.ToString turns null into "", so null is rejected with
                // InvalidOperationException just as an empty string is.
                if (string.IsNullOrEmpty(setValue))
                {
                    throw new InvalidOperationException();
                }

                // セットしたい情報を作ったリクエストモデルにセット
                this.RequestModel.Content = setValue;

                // 当ロジックを実行
                Manager.JSON.Normal.ExecuteManager.RegistCsv(this.RequestModel);
            }
        }
    }
}
