namespace CaoProv.PELVITIA.SYNOTO.Models
{
    /// <summary>
    /// 共用hhttpWebRequestの結果を格納するモデル
    /// </summary>
    internal class FetchResponseModel
    {
        /// <summary>成功かどうか</summary>
        internal System.Net.HttpStatusCode StatusCode { get; set; }

        /// <summary>HTTPヘッダー</summary>
        internal System.Net.WebHeaderCollection Headers { get; set; }

        /// <summary>ボディ</summary>
        internal string Content { get; set; }
    }
}
