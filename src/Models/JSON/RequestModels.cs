/*
 * Defines the abstract request bases for JSON-namespace registrations. Each model adds an access
 * code to the core connection settings, and each registration subclass must supply its content
 * type and can carry a resource path and a date.
 */
using System;

namespace CaoProv.PELVITIA.SYNOTO.Models.JSON
{
    /// <summary>
    /// RegistData処理で共通的に使われるリクエスト情報
    /// </summary>
    abstract class BaseRequestModel : Models.BaseRequestModelCore
    {
        internal BaseRequestModel()
        {
        }

        /// <summary>アクセスコード</summary>
        internal string AccessCode { get; set; }
    }

    /// <summary>
    /// RegistData処理で共通的に使われるリクエスト情報
    /// </summary>
    abstract class RegistDataBaseRequestModel : BaseRequestModel
    {
        /// <summary>Content-Type</summary>
        internal abstract string ContentType { get; }

        /// <summary>リソファイルパス</summary>
        internal string ResourcePath { get; set; }

        /// <summary>日付</summary>
        internal string Date { get; set; }
    }
}
