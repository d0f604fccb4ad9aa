using System;

namespace CaoProv.PELVITIA.SYNOTO.Error
{
    /// <summary>
    /// SYNOTOドライバで発生した例外を表すクラスです。
    /// </summary>
    internal class SynotoException : ApplicationException
	{
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="hresult"></param>
        internal SynotoException(int hresult) : base(ErrorManager.ErrorCodeToMessage(hresult))
        {
            // HResult is set after the base call, so the message comes from the code and the code
            // is kept for COM callers.
            this.HResult = hresult;
        }
	}
}
