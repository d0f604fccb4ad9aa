/*
 * Exposes a write-only variable that uploads binary content for the normal JSON extension. Option
 * parsing requires a MIME type and a resource path, accepts optional Retain and Compression
 * values, and stores them all in RequestModel. Each value assigned to Value must be a non-empty
 * byte array. It is placed in that model and sent through the normal JSON manager's RegistBin.
 */
using System;
using ORiN2.ManagedCaoProvBase;
using CaoProv.PELVITIA.SYNOTO.Models.JSON;
using CaoProv.PELVITIA.SYNOTO.Models.JSON.Normal;
using CaoProv.PELVITIA.SYNOTO.Manager.JSON.Normal;
using ORiN2.CAO.Provider.Utility;

namespace CaoProv.PELVITIA.SYNOTO.Variables.JSON.Normal
{
    internal class RegistBinVariable : BaseRegistDataVariable
    {
        /// <summary>
        /// オプション文字列解析の情報
        /// </summary>
        internal RegistBinRequestModel RequestModel { get; private set; }

        /// <summary>
        /// オプション文字列を作成元の解析情報オブジェクトに変換
        /// </summary>
        /// <param name="parser">オプション文字列解析オブジェクト</param>
        /// <returns>解析情報オブジェクト</returns>
        protected override RegistDataBaseRequestModel CreateRequestModelFromOptionString(OptionStringParser parser)
        {
            RegistBinRequestModel requestModel = new RegistBinRequestModel();
            
            // MimeType
            string tmpMimeType = parser[Constants.OptionKey.Variable.JSON.Normal.MimeType];
            if (string.IsNullOrEmpty(tmpMimeType))
            {
                throw new ArgumentException();
            }
            requestModel.MimeType = tmpMimeType;
            
            // ResourcePath
            string tmpResourcePath = parser[Constants.OptionKey.Variable.JSON.ResourcePath];
            if (string.IsNullOrEmpty(tmpResourcePath))
            {
                throw new ArgumentException();
            }
            requestModel.ResourcePath = tmpResourcePath;

            // Retain
            if (parser.ContainsKey(Constants.OptionKey.Variable.JSON.Normal.Retain))
            {
                string tmpRetain = parser[Constants.OptionKey.Variable.JSON.Normal.Retain];
                bool valueRetain;
                // bool.TryParse accepts "true" or "False" in any casing; a present key with empty
                // or other text, such as "1", throws.
                if (string.IsNullOrEmpty(tmpRetain) || !bool.TryParse(tmpRetain, out valueRetain))
                {
                    throw new ArgumentException();
                }
                requestModel.Retain = valueRetain;
            }

            // Compression
            if (parser.ContainsKey(Constants.OptionKey.Variable.JSON.Compression))
            {
                string tmpCompression = parser[Constants.OptionKey.Variable.JSON.Compression];
                // An empty Compression value is ignored and leaves the model's default in place.
                if (!string.IsNullOrEmpty(tmpCompression))
                {
                    requestModel.Compression = tmpCompression;
                }
            }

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
                // Null is rejected before the cast, so it surfaces as InvalidOperationException.
                if (value == null)
                {
                    throw new InvalidOperationException();
                }

                // Any value other than a byte array fails this cast with InvalidCastException.
                byte[] tmpContent = (byte[])value;
                // A zero-length array is rejected, so every upload carries at least one byte.
                if (tmpContent.Length == 0)
                {
                    throw new InvalidOperationException();
                }

                // The same model is reused, so each assignment overwrites the previous content
                // before sending.
                this.RequestModel.Content = tmpContent;
                ExecuteManager.RegistBin(this.RequestModel);
            }
        }
    }
}
