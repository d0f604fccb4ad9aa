/*
 * Adds the option keys and request building shared by the JSON extensions. AnalyzeOptionString is
 * called from the ExtensionBase constructor; it requires an access code and reads an optional API
 * version and port, falling back to defaults. AnalayzeFetchExecuteArg turns a Fetch argument array
 * into a FetchRequestModel. SetBaseRequestParam stamps a request model with these option values,
 * plus the URL, timeout and proxy settings held by the parent controller.
 */
using System;
using System.Collections.Specialized;
using System.Web;
using ORiN2.ManagedCaoProvBase;
using ORiN2.CAO.Provider.Utility;
using CaoProv.PELVITIA.SYNOTO.Models;
using CaoProv.PELVITIA.SYNOTO.Models.JSON;

namespace CaoProv.PELVITIA.SYNOTO.Extensions.JSON
{
    internal abstract class ExtensionJsonBase : ExtensionBase
    {
        /// <summary>
        /// オプションで指定するアクセスコードを表す文字列
        /// </summary>
        internal string AccessCode { get; private set; }
        /// <summary>
        /// オプションで指定するポート番号を表す整数
        /// </summary>
        internal int Port { get; private set; }
        
        /// <summary>
        /// コンストラクタ（異常はスロー）
        /// オプション文字列で指定する書式、初期値に関しては別途取り決めあり
        /// </summary>
        /// <param name="option">オプション文字列</param>
        /// <param name="parent">親クラスへの参照</param>
        internal ExtensionJsonBase(string option, CaoManagedProvBase parent)
            : base(option, parent)
        {
        }

        protected override void AnalyzeOptionString(string option)
        {
            OptionStringParser p = new OptionStringParser(option);
            
            // AccessCode（必須キー指定）
            string tmpAccessCode = p[Constants.OptionKey.Extension.JSON.AccessCode];
            // A missing or empty AccessCode aborts construction with ArgumentException.
            if (string.IsNullOrEmpty(tmpAccessCode))
            {
                throw new ArgumentException();
            }
            this.AccessCode = tmpAccessCode;

            // APIVersion（キー指定無しの場合は初期値設定）
            this.APIVersion = Constants.DefaultValue.Extension.APIVersion;
            if (p.ContainsKey(Constants.OptionKey.Extension.APIVersion))
            {
                string tmpAPIVersion = p[Constants.OptionKey.Extension.APIVersion];
                // A present but empty APIVersion keeps the default instead of failing.
                if (!string.IsNullOrEmpty(tmpAPIVersion))
                {
                    this.APIVersion = tmpAPIVersion;
                }
            }

            // Port（キー指定無しの場合は初期値設定）
            this.Port = Constants.DefaultValue.Extension.JSON.EDGE.Port;
            if (p.ContainsKey(Constants.OptionKey.Extension.JSON.Port))
            {
                string tmpPort = p[Constants.OptionKey.Extension.JSON.Port];
                int valuePort;
                // Unlike APIVersion, a present Port key must hold an integer, so an empty value or
                // text like "abc" throws.
                if (string.IsNullOrWhiteSpace(tmpPort) || !int.TryParse(tmpPort, out valuePort))
                {
                    throw new ArgumentException();
                }
                // Only the TCP port range 1 to 65535 is accepted: "8080" passes, while "0" or
                // "70000" throws.
                if (valuePort <= 0 || 65535 < valuePort)
                {
                    throw new ArgumentException();
                }
                this.Port = valuePort;
            }
        }

        protected FetchRequestModel AnalayzeFetchExecuteArg(object argObj)
        {
            if (argObj == null) throw new ArgumentNullException();
            if (!(argObj is Array)) throw new ArgumentException();

            object[] obs = (object[])argObj;

            // パラメータ
            string methodArg = Functions.SafeGetArg<string>(obs, 0, null);
            string additionalPathArg = Functions.SafeGetArg<string>(obs, 1, null);
            // Slot 0 is the HTTP method and slot 1 the additional path, and both are required.
            if (string.IsNullOrEmpty(methodArg) || string.IsNullOrEmpty(additionalPathArg)) throw new ArgumentException();
            // 未指定の場合はnullを返す想定。検証メソッド内ではnullが合格扱いなので、想定外のnullは検出不能。
            string queryArg = Functions.SafeGetArg<string>(obs, 2, null);
            string contentTypeArg = Functions.SafeGetArg<string>(obs, 3, null);
            byte[] contentArg = Functions.SafeGetArg<byte[]>(obs, 4, null);

            // パラメータ変換
            NameValueCollection queryCollection = null;
            // A query such as "a=1&b=2" becomes a collection with keys a and b; an absent or empty
            // query leaves Query null.
            if (!string.IsNullOrEmpty(queryArg))
            {
                queryCollection = HttpUtility.ParseQueryString(queryArg);
            }

            FetchRequestModel requestModel = new FetchRequestModel();
            this.SetBaseRequestParam(requestModel);
            requestModel.Method = methodArg;
            requestModel.AdditionalPath = additionalPathArg;
            requestModel.Query = queryCollection;
            requestModel.ContentType = contentTypeArg;
            requestModel.Content = contentArg;
            return requestModel;
        }

        public override void SetBaseRequestParam(BaseRequestModelCore model)
        {
            //JSON用BaseRequestModelで受け入れられるか
            if (!(model is BaseRequestModel))
            {
                // Only the JSON request model type carries these fields, so other model types are
                // rejected.
                throw new System.ArgumentException();
            }
            BaseRequestModel requestModel = model as BaseRequestModel;
            //JSON用BaseRequestModelが要求するパラメータの中に、Extensionで決定すべき値は存在しないか
            CaoManagedProvController controller = this._parent as CaoManagedProvController;
            requestModel.BaseURL = controller.BaseURL + ":" + this.Port.ToString();
            requestModel.TenantID = this.TenantID;
            requestModel.APIVersion = this.APIVersion;
            requestModel.AccessCode = this.AccessCode;
            // Timeout and proxy values are read from the controller each time a request is built,
            // so later changes to the controller affect later requests.
            requestModel.Timeout = controller.Timeout;
            requestModel.ProxyServer = controller.ProxyServer;
            requestModel.ProxyPort = controller.ProxyPort;
            requestModel.ProxyUserName = controller.ProxyUserName;
            requestModel.ProxyPassword = controller.ProxyPassword;
            requestModel.Insecure = controller.Insecure;
        }
    }
}
