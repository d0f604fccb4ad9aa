/*
 * Registers JSON text. Creation builds a Models.JSON.Normal.RegistJsonRequestModel with a required
 * resource path, an optional boolean Retain and an optional BulkInsert string. Each Value
 * assignment stores the text as Content and sends it through ExecuteManager.RegistJson, and
 * reading Value throws.
 */
using ORiN2.CAO.Provider.Utility;
using System;

namespace CaoProv.PELVITIA.SYNOTO.Variables.JSON.Normal
{
    /// <summary>
    /// RegistJson
    /// </summary>
    internal class RegistJsonVariable : BaseRegistDataVariable
    {
        /// <summary>共通Jsonデータ登録リクエストモデル</summary>
        internal Models.JSON.Normal.RegistJsonRequestModel RequestModel { get; private set; }

        /// <summary>
        /// リクエストモデルを作成する
        /// </summary>
        /// <param name="parser">Optionを紐解くためのもの</param>
        /// <returns></returns>
        protected override Models.JSON.RegistDataBaseRequestModel CreateRequestModelFromOptionString(OptionStringParser parser)
        {
            var model = new Models.JSON.Normal.RegistJsonRequestModel();

            // リソフォルダパス
            string resourcePath = parser[Constants.OptionKey.Variable.JSON.ResourcePath];
            // An empty resource path throws ArgumentException before any optional key is read.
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
                // Retain accepts only bool text. A present but empty or unparsable value throws
                // ArgumentException.
                if (string.IsNullOrEmpty(s) || bool.TryParse(s, out flg) == false)
                {
                    throw new ArgumentException();
                }

                model.Retain = flg;
            }

            // 任意指定
            if (parser.ContainsKey(Constants.OptionKey.Variable.JSON.Normal.BulkInsert))
            {
                // 型チェックしなくてよい
                string s = parser[Constants.OptionKey.Variable.JSON.Normal.BulkInsert];
                // BulkInsert is stored as the raw string, so "true", "TRUE" or "abc" all pass
                // unchanged. Only an empty value is dropped, which leaves the field null.
                if (string.IsNullOrEmpty(s) == false)
                {
                    model.BulkInsert = s;
                }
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
            // Content is overwritten on each assignment, and the rest of the model is reused as it
            // was built at creation.
            set
            {
                // 一応
                string setValue = Convert.ToString(value);
                // Null or empty input throws InvalidOperationException and nothing is sent. Any
                // other object is sent as its Convert.ToString text.
                if (string.IsNullOrEmpty(setValue))
                {
                    throw new InvalidOperationException();
                }

                // セットしたい情報を作ったリクエストモデルにセット
                this.RequestModel.Content = setValue;

                // 当ロジックを実行
                Manager.JSON.Normal.ExecuteManager.RegistJson(this.RequestModel);
            }
        }
    }
}
