namespace CaoProv.PELVITIA.SYNOTO.Models.DataLake.RDB
{
    /// <summary>
    /// 検算技術データレイク（データソース種別：RDB形式）の最新データを参照するAPI（以下、「本最新データ参照API」という）
    /// 向けのリクエスト情報を保持するModelです。
    /// </summary>
    internal class ReferenceLatestDataRequestModel : ReferenceDataBaseRequestModel
    {
    }

}
