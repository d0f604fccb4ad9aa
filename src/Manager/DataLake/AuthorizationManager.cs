/*
 * Builds a credential string by joining userId and password with a colon and Base64-encoding the
 * UTF-8 bytes. The encoding is created on first use and kept in a static field.
 */
using System;
using System.Text;

namespace CaoProv.PELVITIA.SYNOTO.Manager.DataLake
{
    static class AuthorizationManager
    {

        /// <summary>
        /// 文字エンコーディング設定
        /// </summary>
        static Encoding enc;

        /// <summary>
        /// ユーザIDとパスワードをコロンで繋げてBase64エンコードする
        /// </summary>
        /// <returns></returns>
        internal static string Base64Encode(string userId, string password)
        {
            if (enc == null)
            {
                enc = Encoding.GetEncoding("UTF-8");
            }

            // コロンで連結して
            string target = $"{userId}:{password}";

            // Example: userId "u" and password "p" give "u:p", which encodes to "dTpw".
            return Convert.ToBase64String(enc.GetBytes(target));
        }
    }
}
