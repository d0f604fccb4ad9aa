/*
 * Adds the resource path to the data lake request fields for reference requests. The variables set
 * it from their option string.
 */
using CaoProv.PELVITIA.SYNOTO;
using CaoProv.PELVITIA.SYNOTO.Models.DataLake;

namespace CaoProv.PELVITIA.SYNOTO.Models.DataLake.NoSQL
{
    /// <summary>
    /// (No)SQL予約語版：機器データ参照リクエスト情報モデル基底クラス
    /// </summary>
    internal class ReferenceDataBaseRequestModel : BaseRequestModel
    {
        internal string ResourcePath { get; set; }
    }
}
