/*
 * Adds the user name and password to the core request fields for CSV requests. CSV validation
 * requires both to be non-empty.
 */
namespace CaoProv.PELVITIA.SYNOTO.Models.CSV
{
    /// <summary>
    /// CSV版：リクエスト情報モデル基底クラス
    /// </summary>
    internal abstract class BaseRequestModel : BaseRequestModelCore
    {
        internal BaseRequestModel()
        {
        }

        internal string UserName { get; set; }        // ユーザー名
        internal string Password { get; set; }        // パスワード
    }
}
