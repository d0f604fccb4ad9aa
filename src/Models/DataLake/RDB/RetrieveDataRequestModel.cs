namespace CaoProv.PELVITIA.SYNOTO.Models.DataLake.RDB
{
    /// <summary>
    /// 検算技術データ管理（RDB形式）の蓄積データからデータを抽出するAPI（以下、「本データ抽出API」という）
    /// 向けのリクエスト情報を保持するModelです。
    /// </summary>
    internal class RetrieveDataRequestModel : RetrieveDataBaseRequestModel
    {
        /// <summary>
        /// Acceptリクエストヘッダ。
        /// </summary>
        internal string Accept { get; set; }

        /// <summary>
        /// ダブルクォート。
        /// </summary>
        internal bool? Doublequote { get; set; }

        /// <summary>
        /// 検索結果の先頭から何件を検索結果とするかを指定できます。
        /// </summary>
        internal int? Top { get; set; }

        /// <summary>
        /// 何件目から検索結果とするか指定できます。
        /// </summary>
        internal int? Skip { get; set; }
    }

}
