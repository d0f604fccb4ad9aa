/*
 * Exposes a write-only EDGE variable that uploads text content. The variable's option string must
 * name a resource path, which is kept in RequestModel. Each assignment to Value sends the assigned
 * text to that path through the EDGE manager's RegistTxt.
 */
using System;
using ORiN2.ManagedCaoProvBase;
using CaoProv.PELVITIA.SYNOTO.Models.JSON;
using CaoProv.PELVITIA.SYNOTO.Models.JSON.EDGE;
using CaoProv.PELVITIA.SYNOTO.Manager.JSON.EDGE;
using ORiN2.CAO.Provider.Utility;

namespace CaoProv.PELVITIA.SYNOTO.Variables.JSON.EDGE
{
    internal class RegistTxtVariable : BaseRegistDataVariable
    {
        /// <summary>
        /// オプション文字列解析の情報
        /// </summary>
        internal RegistTxtRequestModel RequestModel { get; private set; }

        /// <summary>
        /// オプション文字列を作成元の解析情報オブジェクトに変換
        /// </summary>
        /// <param name="parser">オプション文字列解析オブジェクト</param>
        /// <returns>解析情報オブジェクト</returns>
        protected override RegistDataBaseRequestModel CreateRequestModelFromOptionString(OptionStringParser parser)
        {
            RegistTxtRequestModel requestModel = new RegistTxtRequestModel();

            // ResourcePath
            string tmpResourcePath = parser[Constants.OptionKey.Variable.JSON.ResourcePath];
            if (string.IsNullOrEmpty(tmpResourcePath))
            {
                throw new ArgumentException();
            }
            requestModel.ResourcePath = tmpResourcePath;

            // Kept for the Value setter, which reuses this same model on every assignment.
            this.RequestModel = requestModel;
            return requestModel;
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
            set
            {
                // Convert.ToString turns null into an empty string, so null is rejected along with
                // ""; a number like 123 is sent as "123".
                string tmpContent = Convert.ToString(value);
                if (string.IsNullOrEmpty(tmpContent))
                {
                    throw new InvalidOperationException();
                }

                this.RequestModel.Content = tmpContent;
                ExecuteManager.RegistTxt(this.RequestModel);
            }
        }
    }
}
