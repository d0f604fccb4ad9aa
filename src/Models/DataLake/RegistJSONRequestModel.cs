/*
 * Describes one data lake JSON registration. RegistJson requires ResourcePath and Content, and
 * adds the bulk flag to the query only when BulkInsert is non-null.
 */
using CaoProv.PELVITIA.SYNOTO;

namespace CaoProv.PELVITIA.SYNOTO.Models.DataLake
{
    /// <summary>
    /// (No)SQLデータレイク版：データ登録リクエスト情報モデルクラス
    /// </summary>
    internal class RegistJSONRequestModel : RegistDataBaseRequestModel
    {
        internal string ResourcePath { get; set; }    // リソースパス
        internal bool? BulkInsert { get; set; }       // 一括挿入フラグ
        internal string Content { get; set; }
        internal override string ContentType
        {
            get { return Constants.ContentType.JSON; }
        }
    }
}
