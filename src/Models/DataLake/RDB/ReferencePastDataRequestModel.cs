namespace CaoProv.PELVITIA.SYNOTO.Models.DataLake.RDB
{
    /// <summary>
    /// 検定技術データレイク（データソース種別：RDB形式）の過去データを参照するAPI（以下、「本過去データ参照API」）
    /// 向けのリクエスト情報を保持するModelです。
    /// </summary>
    internal class ReferencePastDataRequestModel : ReferenceDataBaseRequestModel
    {
        /// <summary>
        /// 対象日付。
        /// </summary>
        internal string Date { get; set; }
    }

}
