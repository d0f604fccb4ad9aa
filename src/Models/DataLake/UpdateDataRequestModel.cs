namespace CaoProv.PELVITIA.SYNOTO.Models.DataLake
{
  /// <summary>
  /// リソース情報更新リクエストモデル
  /// </summary>
  internal class UpdateDataRequestModel : BaseRequestModel
  {
    /// <summary>
    /// リソースパス
    /// </summary>
    internal string ResourcePath { get; set; }

    /// <summary>
    /// リクエストボディのコンテンツタイプ
    /// </summary>
    internal string ContentType { get { return Constants.ContentType.JSON; } }

    /// <summary>
    /// リソースデータ
    /// </summary>
    internal string Content { get; set; }
  }
}
