/*
 * Hides the JSON validation with a Normal-specific version that performs the same four non-empty
 * checks.
 */
using System;
using CaoProv.PELVITIA.SYNOTO;
using CaoProv.PELVITIA.SYNOTO.Models;
using CaoProv.PELVITIA.SYNOTO.Models.JSON;
using CaoProv.PELVITIA.SYNOTO.Models.JSON.Normal;

namespace CaoProv.PELVITIA.SYNOTO.Manager.JSON.Normal
{
    /// <summary>
    /// Normal API用の共通処理
    /// </summary>
    internal abstract class ExecuteManagerBase : Manager.JSON.ExecuteManagerBase
    {
        /// <summary>
        /// Because static methods are bound at compile time, the inherited Fetch still calls the
        /// base version of this check, not this one.
        /// </summary>
        protected static new void ValidateBaseRequestParams(BaseRequestModel reqModel)
        {
            if (string.IsNullOrEmpty(reqModel.BaseURL) ||
                string.IsNullOrEmpty(reqModel.APIVersion) ||
                string.IsNullOrEmpty(reqModel.TenantID) ||
                string.IsNullOrEmpty(reqModel.AccessCode))
            {
                throw new ArgumentException();
            }
        }
    }
}
