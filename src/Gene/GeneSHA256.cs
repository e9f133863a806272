/*
 * Computes an HMAC-SHA256 of a UTF-8 string keyed by another UTF-8 string and returns it as 64
 * lowercase hex characters.
 */
using UnityEngine;
using System.Text;
using System.Security;
using System.Security.Cryptography;

namespace Gene
{
    public class GeneSHA256 : MonoBehaviour
    {
        public static string SHA256(string planeStr, string key)
        {

            //文字列をバイト型に変換する
            UTF8Encoding utf8 = new UTF8Encoding();
            byte[] buff_1 = utf8.GetBytes(planeStr);
            byte[] buff_2 = utf8.GetBytes(key);


            //HMACSHA256クラスの初期化
            HMACSHA256 hmacsha256 = new HMACSHA256(buff_2);

            // ComputeHashでバイト型のハッシュ値を求める
            byte[] hash_value = hmacsha256.ComputeHash(buff_1);

            //求めたハッシュ値（バイト型配列）を文字列に変換して格納する変数
            string hashString = "";

            //ハッシュ値をstring化
            foreach (byte x in hash_value)
            {
                // x2 writes each byte as two lowercase hex digits with a leading zero, so byte 10
                // becomes "0a".
                hashString += string.Format("{0,0:x2}", x);
            }

            return hashString;
        }
    }
}
