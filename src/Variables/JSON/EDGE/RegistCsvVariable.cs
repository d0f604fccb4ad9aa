using System;
using ORiN2.ManagedCaoProvBase;

namespace CaoProv.PELVITIA.SYNOTO.Variables.JSON.EDGE
{
    /// <summary>
    /// CSV登録メソッドを実装するクラス。
    /// </summary>
    internal class RegistCsvVariable : BaseRegistDataVariable
    {
        /// <summary>
        /// Managerに渡す情報が保持されたModelを取得します。
        /// </summary>
        internal Models.JSON.EDGE.RegistCsvRequestModel RequestModel { get; private set; }

        /// <summary>
        /// オプション文字列からデータを登録するのに必要なModelを作成します。
        /// </summary>
        /// <param name="parser">オプション文字列を解析したクラス</param>
        protected override Models.JSON.RegistDataBaseRequestModel CreateRequestModelFromOptionString(ORiN2.CAO.Provider.Utility.OptionStringParser parser)
        {
            // The request model is stored on this instance so that later Value writes reuse the
            // same resource path and flags.
            var model = new Models.JSON.EDGE.RegistCsvRequestModel();
            var resourcePath = parser[Constants.OptionKey.Variable.JSON.ResourcePath];
            if (string.IsNullOrEmpty(resourcePath))
            {
                throw new ArgumentException();
            }
            model.ResourcePath = resourcePath;
            if (parser.ContainsKey(Constants.OptionKey.Variable.JSON.BodySkip))
            {
                var bodySkip = parser[Constants.OptionKey.Variable.JSON.BodySkip];
                int bodySkipNum;
                // BodySkip must be a positive integer; zero, a negative number or non-numeric text
                // is rejected instead of being ignored.
                if (string.IsNullOrEmpty(bodySkip) || int.TryParse(bodySkip, out bodySkipNum) == false || bodySkipNum <= 0)
                {
                    throw new ArgumentException();
                }
                model.BodySkip = bodySkipNum;
            }
            if (parser.ContainsKey(Constants.OptionKey.Variable.JSON.NumConv))
            {
                var numConv = parser[Constants.OptionKey.Variable.JSON.NumConv];
                bool numConvBool;
                // NumConv accepts only text that bool.TryParse understands, such as "true" or
                // "False"; any other text raises an error.
                if (string.IsNullOrEmpty(numConv) || bool.TryParse(numConv, out numConvBool) == false)
                {
                    throw new ArgumentException();
                }
                model.NumConv = numConvBool;
            }
            this.RequestModel = model;
            return model;
        }

        /// <summary>
	    /// CAOの変数にデータが書き込まれたときに呼ばれます。
	    /// Extensionは、変数データを構成または保存するのに使われます。
	    /// </summary>
	    public override object Value
        {
            get
            {
                // This variable is write-only; reading it always throws.
                throw new NotImplementedException();
            }
            set
            {
                // The written value is converted to text, so a null value becomes empty and is
                // rejected below.
                var content = Convert.ToString(value);
                if (string.IsNullOrEmpty(content))
                {
                    throw new InvalidOperationException();
                }
                // Each write replaces the content on the shared model before the request is sent.
                this.RequestModel.Content = content;
                Manager.JSON.EDGE.ExecuteManager.RegistCsv(this.RequestModel);
            }
        }
    }
}
