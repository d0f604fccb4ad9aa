/*
 * Registers plain text. Creation builds a Models.JSON.Normal.RegistTxtRequestModel that requires a
 * resource path and optionally takes a boolean Retain. Each Value assignment sends the assigned
 * text through ExecuteManager.RegistTxt, and reading Value throws.
 */
using ORiN2.CAO.Provider.Utility;
using System;

namespace CaoProv.PELVITIA.SYNOTO.Variables.JSON.Normal
{
    /// <summary>
    /// RegistTxt
    /// </summary>
    internal class RegistTxtVariable : BaseRegistDataVariable
    {
        /// <summary>共通textデータ登録リクエストモデル</summary>
        internal Models.JSON.Normal.RegistTxtRequestModel RequestModel { get; private set; }

        /// <summary>
        /// リクエストモデルを作成する
        /// </summary>
        /// <param name="parser">Optionを紐解くためのもの</param>
        /// <returns></returns>
        protected override Models.JSON.RegistDataBaseRequestModel CreateRequestModelFromOptionString(OptionStringParser parser)
        {
            var model = new Models.JSON.Normal.RegistTxtRequestModel();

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
                // Retain accepts "true" or "false" in any letter case, and an empty or any other
                // value throws. When the key is absent, Retain stays null.
                if (string.IsNullOrEmpty(s) || bool.TryParse(s, out flg) == false)
                {
                    throw new ArgumentException();
                }

                model.Retain = flg;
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
            // Content is replaced on each write, and the whole model is sent again.
            set
            {
                // 一応
                string setValue = Convert.ToString(value);
                // Convert.ToString maps null to "", so both are rejected before Content changes. A
                // non-string value such as the number 5 is sent as "5".
                if (string.IsNullOrEmpty(setValue))
                {
                    throw new InvalidOperationException();
                }

                // セットしたい情報を作ったリクエストモデルにセット
                this.RequestModel.Content = setValue;

                // 当ロジックを実行
                Manager.JSON.Normal.ExecuteManager.RegistTxt(this.RequestModel);
            }
        }
    }
}
