/*
 * Adds a date to the data lake reference request, kept as a string without any parsing.
 */
using CaoProv.PELVITIA.SYNOTO;
using CaoProv.PELVITIA.SYNOTO.Models.DataLake.NoSQL;

namespace CaoProv.PELVITIA.SYNOTO.Models.DataLake.NoSQL
{
    /// <summary>
    /// (No)SQL予約語版：過去機器データ参照リクエスト情報モデルクラス
    /// </summary>
    internal class ReferencePastDataRequestModel : ReferenceDataBaseRequestModel
    {
        internal string Date { get; set; }
    }
}
