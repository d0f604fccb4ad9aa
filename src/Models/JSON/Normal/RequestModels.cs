namespace CaoProv.PELVITIA.SYNOTO.Models.JSON.Normal
{
    /// <summary>
    /// json共通RegistData
    /// </summary>
    class RegistJsonRequestModel : RegistDataBaseRequestModel
    {
        /// <summary>リトライ実施有無</summary>
        // 外部設定の場合も考慮してnull許容型にしている
        internal bool? Retain { get; set; }

        /// <summary>
        /// json作成キーが一致していれば、行を追加し、新規なら行を作成して追記する
        /// 送信するデータ形式（文字列）
        /// 指定可能な値は以下の通りです。
        /// “true”:一括挿入する/”false”:一括挿入しない（デフォルト）
        /// </summary>
        internal string BulkInsert { get; set; }

        /// <summary>
        /// JSON
        /// </summary>
        internal override string ContentType => Constants.ContentType.JSON;

        /// <summary>データ</summary>
        /// <remarks>ファイル処理の時文字列。</remarks>
        internal string Content { get; set; }
    }

    /// <summary>
    /// csv共通RegistData
    /// </summary>
    class RegistCsvRequestModel : RegistDataBaseRequestModel
    {
        /// <summary>リトライ実施有無</summary>
        // 外部設定の場合も考慮してnull許容型にしている
        internal bool? Retain { get; set; }

        /// <summary>
        /// ボディスキップ
        /// csvの読み取りをファイル先頭からスキップする行数を指定する。（0行以上）0行以上が入っていない場合はエラー
        /// 指定された行数以上の csv ファイルが送られてきた場合、エラー
        /// </summary>
        internal int? BodySkip { get; set; }

        /// <summary>
        /// 数値換算の実施有無
        /// ・true … ファイルで指定された数値以外の値（"-" など）が登録されていた場合は 0 として振舞う
        /// ※”0” が格納されるという意味ではなく、振舞う
        /// ・false(デフォルト) … ファイルで指定された数値と違っていた場合は、数値は登録されない
        /// </summary>
        internal bool? NumConv { get; set; }

        /// <summary>
        /// CSV
        /// </summary>
        internal override string ContentType => Constants.ContentType.CSV;

        /// <summary>データ</summary>
        /// <remarks>ファイル処理の時文字列。</remarks>
        internal string Content { get; set; }
    }

    /// <summary>
    /// text共通RegistData
    /// </summary>
    class RegistTxtRequestModel : RegistDataBaseRequestModel
    {
        /// <summary>リトライ実施有無</summary>
        // 外部設定の場合も考慮してnull許容型にしている
        internal bool? Retain { get; set; }

        /// <summary>
        /// TXT
        /// </summary>
        internal override string ContentType => Constants.ContentType.TXT;

        /// <summary>データ</summary>
        /// <remarks>ファイル処理の時文字列。</remarks>
        internal string Content { get; set; }
    }
}
