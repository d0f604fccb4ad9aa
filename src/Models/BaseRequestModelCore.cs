/*
 * Holds the connection settings that every request model shares: timeout, base URL, API version,
 * tenant ID, proxy settings and the Insecure flag. The constructor seeds Timeout and APIVersion
 * from the defaults in Constants, so every derived model starts with those two values until they
 * are overwritten.
 */
namespace CaoProv.PELVITIA.SYNOTO.Models
{
    /// <summary>
    /// BaseRequestModelのコア
    /// </summary>
    abstract class BaseRequestModelCore
    {
        internal BaseRequestModelCore()
        {
            this.Timeout = Constants.DefaultValue.Controller.Timeout;
            this.APIVersion = Constants.DefaultValue.Extension.APIVersion;
        }

        /// <summary>TimeOut</summary>
        internal int Timeout { get; set; }

        /// <summary>ベースURL</summary>
        internal string BaseURL { get; set; }

        /// <summary>APIバージョン</summary>
        internal string APIVersion { get; set; }

        /// <summary>TenantID</summary>
        internal string TenantID { get; set; }

        /// <summary>企業のプロキシへのアクセス設定</summary>
        internal string ProxyServer { get; set; }
        internal int ProxyPort { get; set; }
        internal string ProxyUserName { get; set; }
        internal string ProxyPassword { get; set; }
        internal bool Insecure { get; set; }
    }
}
