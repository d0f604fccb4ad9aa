/*
 * Adds a nullable row limit (Top) and start row (Skip), so a request can leave either one unset.
 */
using CaoProv.PELVITIA.SYNOTO;
using CaoProv.PELVITIA.SYNOTO.Models.DataLake;

namespace CaoProv.PELVITIA.SYNOTO.Models.DataLake.NoSQL
{
    /// <summary>
    /// (No)SQL予約語版：機器データ参照リクエスト情報モデルクラス
    /// </summary>
    internal class RetrieveDataRequestModel : RetrieveDataBaseRequestModel
    {
        internal int? Top { get; set; }               // 返却上限行数
        internal int? Skip { get; set; }              // 開始行番号
    }
}
