/*
 * Describes a binary registration for the Normal API. The content type is derived from the
 * compression setting instead of being fixed: a "gz" compression in any letter case maps to the GZ
 * type, and otherwise the request uses MimeType.
 */
using CaoProv.PELVITIA.SYNOTO;

namespace CaoProv.PELVITIA.SYNOTO.Models.JSON.Normal
{
    internal class RegistBinRequestModel : RegistDataBaseRequestModel
    {
        // Normal API独自のリクエスト情報
        internal bool? Retain { get; set; }                 // 3.2.20 Retainをリクエストに付加する
        internal string Compression { get; set; }           // バイナリの圧縮仕様
        internal string MimeType { get; set; }              // バイナリのContent-Type
        internal byte[] Content { get; set; }               // バイナリのコンテンツ

        internal override string ContentType
        {
            get
            {
                // For example, Compression "GZ" gives the GZ type. Compression "zip" or an empty
                // value falls through to MimeType, which may itself be null.
                if (!string.IsNullOrEmpty(this.Compression))
                {
                    string compression = this.Compression.ToLower();
                    if (compression == "gz")
                    {
                        return Constants.ContentType.GZ;
                    }
                }

                // それ以外の圧縮形式は不明
                return this.MimeType;
            }
        }
    }
}
