/*
 * Holds the parts of a Fetch request beyond the base fields: HTTP method, extra path, query pairs,
 * body content type and raw body bytes.
 */
namespace CaoProv.PELVITIA.SYNOTO.Models.JSON
{
    using System.Collections.Specialized;

    using C = CaoProv.PELVITIA.SYNOTO.Constants;

    /// <summary>
    /// Fetchシステム変数のリクエストモデルクラスです。
    /// </summary>
    internal class FetchRequestModel : BaseRequestModel
    {
        internal string Method { get; set; }
        internal string AdditionalPath { get; set; }
        internal NameValueCollection Query { get; set; }
        internal string ContentType { get; set; }
        internal byte[] Content { get; set; }
    }
}
