namespace CaoProv.PELVITIA.SYNOTO.Models.DataLake.RDB
{
    /// <summary>
    /// 検定技術データレイク（データソース種別：RDB形式）の最新データ／過去データを参照するAPI（以下、「本データ参照API」という）向けの
    /// 基本的なリクエスト情報を保持するModelです。
    /// </summary>
    internal class ReferenceDataBaseRequestModel : BaseRequestModel
    {
        /// <summary>
        /// リソースパス。
        /// 本データ参照APIの「/{リソースパス}」に渡すパス。
        /// </summary>
        internal string ResourcePath { get; set; }

        /// <summary>
        /// Acceptリクエストヘッダ。
        /// </summary>
        internal string Accept { get; set; }

        /// <summary>
        /// ダブルクォート。
        /// </summary>
        internal bool? Doublequote { get; set; }
    }

}
