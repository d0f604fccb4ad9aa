using CaoProv.PELVITIA.SYNOTO;
using CaoProv.PELVITIA.SYNOTO.Models.DataLake.NoSQL;

namespace CaoProv.PELVITIA.SYNOTO.Models.DataLake.NoSQL
{
    /// <summary>
    /// (No)SQL予約語版：最新機器データ参照リクエスト情報モデルクラス
    /// </summary>
    internal class ReferenceLatestDataRequestModel : ReferenceDataBaseRequestModel
    {
    }
}
