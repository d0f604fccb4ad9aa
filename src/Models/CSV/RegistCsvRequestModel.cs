/*
 * Describes one CSV registration. RegistCsv requires TableID and Content, and copies the nullable
 * flags and the three option strings onto the sending manager.
 */
using CaoProv.PELVITIA.SYNOTO;

namespace CaoProv.PELVITIA.SYNOTO.Models.CSV
{
    /// <summary>
    /// CSV版：データ登録リクエスト情報モデルクラス
    /// </summary>
    internal class RegistCsvRequestModel : RegistDataBaseRequestModel
    {
        internal string TableID { get; set; }         // テーブルID
        internal override string ContentType
        {
            // The content type is fixed to CSV and cannot be set.
            get { return Constants.ContentType.CSV; }
        }
        internal bool? FormatCheck { get; set; }      // フォーマットチェック
        internal bool? DataHeader { get; set; }       // データヘッダ有無
        internal string Option1 { get; set; }
        internal string Option2 { get; set; }
        internal string Option3 { get; set; }
        internal string Content { get; set; }         // CSVのコンテンツ
    }
}
