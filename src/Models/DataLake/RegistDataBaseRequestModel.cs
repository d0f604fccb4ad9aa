/*
 * Requires each data lake registration model to fix its own content type.
 */
namespace CaoProv.PELVITIA.SYNOTO.Models.DataLake
{
    /// <summary>
    /// (No)SQLデータレイク版：データ登録リクエスト情報モデル基底クラス
    /// </summary>
    internal abstract class RegistDataBaseRequestModel : BaseRequestModel
    {
        internal abstract string ContentType { get; }
    }
}
