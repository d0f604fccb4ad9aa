using CaoProv.PELVITIA.SYNOTO.Properties;

namespace CaoProv.PELVITIA.SYNOTO.Error
{
    /// <summary>
    /// エラーを管理するクラス
    /// </summary>
    internal static class ErrorManager
    {
        /// <summary>
        /// エラーコードからメッセージを取得する
        /// </summary>
        /// <param name="errorCode">CAOエラーコード</param>
        /// <returns>エラーメッセージ</returns>
        internal static string ErrorCodeToMessage(int errorCode)
        {
            string message = string.Empty;

            // Codes not listed here leave the message empty rather than throwing.
            switch (errorCode)
            {
                case ErrorCode.SslPolicyErrorsRemoteCertificateNotAvailable:
                    message = Resources.MSG_ERROR_REMOTE_CERTIFICATE_NOT_AVAILABLE;
                    break;
                case ErrorCode.SslPolicyErrorsRemoteCertificateNameMismatch:
                    message = Resources.MSG_ERROR_REMOTE_CERTIFICATE_NAME_MISMATCH;
                    break;
                case ErrorCode.SslPolicyErrorsRemoteCertificateChainErrors:
                    message = Resources.MSG_ERROR_REMOTE_CERTIFICATE_CHAIN_ERRORS;
                    break;
            }

            return message;
        }

        /// <summary>
        /// 当モジュール内で定義するエラーコード
        /// </summary>
        internal static class ErrorCode
        {
            /// <summary>
            /// The high bit marks these as failure HRESULTs, and unchecked is needed to store
            /// 0x80100000 in an int.
            /// </summary>
            internal const int SslPolicyErrorsRemoteCertificateNotAvailable = unchecked((int)0x80100000);
            internal const int SslPolicyErrorsRemoteCertificateNameMismatch = unchecked((int)0x80100001);
            internal const int SslPolicyErrorsRemoteCertificateChainErrors = unchecked((int)0x80100002);
        }
    }
}
