namespace CaoProv.PELVITIA.SYNOTO.Models.DataLake
{
    /// <summary>
    /// データレイクサーバにリクエストする共通項
    /// </summary>
    abstract class BaseRequestModel : Models.BaseRequestModelCore
    {
        /// <summary>ユーザID</summary>
        internal string UserID { get; set; }

        /// <summary>ログインパスワード</summary>
        internal string Password { get; set; }

        /// <summary>APIKey</summary>
        internal string APIKey { get; set; }
    }

    /// <summary>
    /// DataLake処理で共通的に使われるリクエスト情報
    /// </summary>
    abstract class RetrieveDataBaseRequestModel : BaseRequestModel
    {
        /// <summary>表ID</summary>
        internal string ResourcePath { get; set; }

        /// <summary>オーダー対象</summary>
        internal string Filter { get; set; }
    }

    /// <summary>
    /// 件数取得
    /// </summary>
    class RetrieveDataCountRequestModel : RetrieveDataBaseRequestModel
    {
    }
}
