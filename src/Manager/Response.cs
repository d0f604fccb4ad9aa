using System.Net;
using System.Text;
using System.Text.RegularExpressions;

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

        /// <summary>
        /// Content-Type の charset が示す文字コード。charset がなければ UTF-8。
        /// </summary>
        internal static Encoding GetEncoding(string contentType)
        {
            var match = Regex.Match(contentType ?? "", "charset\\s*=\\s*\"?([^\";]+)", RegexOptions.IgnoreCase);
            return match.Success ? Encoding.GetEncoding(match.Groups[1].Value.Trim()) : Encoding.UTF8;
        }
    }
}
