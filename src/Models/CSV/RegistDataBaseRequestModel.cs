/*
 * Adds the date and an abstract content type that each CSV registration model must fix.
 */
namespace CaoProv.PELVITIA.SYNOTO.Models.CSV
{
    /// <summary>
    /// CSV版：データ登録リクエスト情報モデル基底クラス
    /// </summary>
    internal abstract class RegistDataBaseRequestModel : BaseRequestModel
    {
        internal abstract string ContentType { get; }
        internal string Date { get; set; }            // 日付
    }
}
