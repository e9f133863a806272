/*
 * Converts bytes to and from a URL-safe Base64 form: '+' and '/' become '-' and '_', and padding
 * is dropped. Decoding reverses the swap and restores the padding.
 */
using System;

namespace Gene
{
    public static class GeneBase64
    {
        static object _encLock = new object();
        static object _decLock = new object();

        /// <summary>
        /// Base64エンコードした文字列内の、ネットワーク送信に使用出来ない文字をエスケープする
        /// </summary>
        /// <param name="encByte">エンコード対象のバイト配列</param>
        /// <returns>エンコード結果</returns>
        public static string SafeBase64Encode(byte[] encByte)
        {
            string encoded = string.Empty;

            // Encode and decode lock separate objects, so calls in one direction run one at a time
            // while the other direction can run alongside.
            lock (_encLock)
            {
                encoded = System.Convert.ToBase64String(encByte);
                encoded = encoded.Replace("+", "-").Replace("/", "_");
                encoded = encoded.Replace("=", string.Empty);
            }


            return encoded;
        }

        /// <summary>
        /// SafeBase64Encodeでエンコードされた文字列をデコードする
        /// </summary>
        /// <param name="str">エンコードされた文字列</param>
        /// <returns>デコード結果</returns>
        public static byte[] SafeBase64Decode(string str)
        {

            byte[] buf;

            lock (_decLock)
            {
                str = str.Replace("-", "+").Replace("_", "/");
                // Pads to a multiple of 4: a 43-character string gets (4 - 3) % 4 = 1 '=', and a
                // 44-character one gets none.
                str = str.PadRight(str.Length + (4 - str.Length % 4) % 4, '=');

                buf = System.Convert.FromBase64String(str);
            }

            return buf;
        }
    }

}
