using System.Net;

namespace CaoProv.PELVITIA.SYNOTO.Manager
{
    /// <summary>
    /// Managerで使用するメソッド情報に渡すのに使用するクラスです。
    /// </summary>
    internal class Response
    {
        /// <summary>
        /// HTTPステータスコード。
        /// </summary>
        internal HttpStatusCode StatusCode { get; set; }

        /// <summary>
        /// レスポンスのヘッダ。
        /// </summary>
        internal WebHeaderCollection Headers { get; set; }

        /// <summary>
        /// レスポンスの内容。
        /// </summary>
        internal string Content { get; set; }
    }
}
