/*
 * Sends JSON text for registration each time Value is written. CreateRequestModelFromOptionString
 * builds the request model from the resource path option, stores it in RequestModel and returns
 * the same instance. The Value setter puts the written text into that model's Content and posts it
 * through ExecuteManager.RegistJson, so the model must be created before any write.
 */
using System;
using CaoProv.PELVITIA.SYNOTO.Models.JSON;
using CaoProv.PELVITIA.SYNOTO.Models.JSON.EDGE;
using ORiN2.CAO.Provider.Utility;

namespace CaoProv.PELVITIA.SYNOTO.Variables.JSON.EDGE
{
    /// <summary>
    /// JSONデータ登録変数
    /// </summary>
    internal class RegistJsonVariable : BaseRegistDataVariable
    {
        /// <summary>
        /// リクエストモデル
        /// </summary>
        internal RegistJsonRequestModel RequestModel { get; private set; }

        protected override RegistDataBaseRequestModel CreateRequestModelFromOptionString(OptionStringParser parser)
        {
            // Each call makes a new model and replaces the one stored before.
            RegistJsonRequestModel requestModel = new RegistJsonRequestModel();

            // リソースパスをオプションから取得
            string resourcePath = parser[Constants.OptionKey.Variable.JSON.ResourcePath];
            // A missing or empty resource path throws ArgumentException before RequestModel is
            // assigned.
            if (string.IsNullOrEmpty(resourcePath))
            {
                throw new ArgumentException();
            }
            requestModel.ResourcePath = resourcePath;
            // The stored and the returned references are the same object, so anything the caller
            // sets on the returned model is also sent by the setter.
            RequestModel = requestModel;
            return requestModel;
        }

        public override object Value
        {
            get { throw new NotImplementedException(); }
            set
            {
                // Convert.ToString turns null into an empty string, which is rejected below. For
                // example, the number 5 becomes "5" and is posted.
                string content = Convert.ToString(value);
                if (string.IsNullOrEmpty(content))
                {
                    throw new InvalidOperationException();
                }
                // Content is stored on the shared model before sending, and it stays there until
                // the next write replaces it.
                this.RequestModel.Content = content;
                Manager.JSON.EDGE.ExecuteManager.RegistJson(this.RequestModel);
            }
        }
    }
}
