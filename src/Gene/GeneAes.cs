/*
 * Encrypts and decrypts UTF-8 strings with AES in CBC mode with PKCS7 padding, and carries the
 * result as URL-safe Base64 through GeneBase64. Encrypt draws a fresh random IV on each call and
 * prepends it to the ciphertext, while Decrypt takes the first 16 bytes of its input as the IV.
 * The key is the one stored by SetKey or, when common_key is non-empty, a key decoded from
 * URL-safe Base64 for that call only. One RijndaelManaged instance is reused for IV generation and
 * for every encryptor and decryptor.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;

namespace Gene
{
    public class GeneAes
    {

        /// <summary>
        /// Also the length of the IV prefix that Encrypt writes and Decrypt reads back.
        /// </summary>
        const int IV_SIZE = 16;        //初期ベクトルのサイズ

        byte[] _key = null;                //共通鍵
        byte[] _IV = null;                //初期ベクトル
        /// <summary>
        /// The sizes set below are defaults only: CreateEncryptor and CreateDecryptor receive an
        /// explicit key, and that key's length (16, 24 or 32 bytes) sets the AES key size.
        /// </summary>
        RijndaelManaged _aes = new RijndaelManaged();


        public GeneAes()
        {
            _aes.BlockSize = 128;
            _aes.KeySize = 128;
            _aes.Mode = CipherMode.CBC;
            _aes.Padding = PaddingMode.PKCS7;
        }

        /// <summary>
        /// 共通鍵をセットする。16,24,32バイトで設定を行う。
        /// </summary>
        /// <param name="key"></param>
        public void SetKey(byte[] key)
        {
            // The array reference is stored as given, so later changes to the caller's array
            // change the key.
            _key = key;
        }

        public void SetKey(string key)
        {
            // 16, 24, 32バイトのキーを生成する。
            // 16バイトまでは16バイトでキーを生成。
            // 17以上~24バイトまでは24バイトのキーでまかなう。
            // 25バイト以上は32バイトのキーとして扱う。
            int len;
            if (key.Length <= IV_SIZE)
                len = IV_SIZE;
            else if (key.Length <= 24)
                len = 24;
            else
                len = 32;

            key = key.PadRight(len, '\0');
            key = key.Substring(0, IV_SIZE);	// IV_SIZEまで丸める。

            // Encoding.ASCII turns each non-ASCII character into '?', so distinct keys can map to
            // the same bytes.
            _key = Encoding.ASCII.GetBytes(key);
        }

        /// <summary>
        /// 初期ベクトルをセットする。
        /// </summary>
        /// <param name="iv"></param>
        public void SetIV(byte[] iv)
        {
            _IV = iv;
        }

        public void SetIV(string iv)
        {
            _IV = Encoding.ASCII.GetBytes(iv);
        }

        /// <summary>
        /// 初期ベクトルを新規に生成する。
        /// </summary>
        public void MakeIV()
        {
            // 初期ベクトルの生成
            _aes.GenerateIV();
            // Overwrites any IV from SetIV; Encrypt calls this on every call.
            _IV = _aes.IV;
        }

        /// <summary>
        /// 暗号化してバイト列を返す
        /// </summary>
        /// <param name="str">平文</param>
        public string Encrypt(string str, string common_key = "")
        {
            //初期化ベクトルの作成
            MakeIV();

            //平文をバイト配列に変換
            byte[] planeText = System.Text.Encoding.UTF8.GetBytes(str);

            byte[] key;
            if (!string.IsNullOrEmpty(common_key))
            {
                // The per-call key is used only for this call and is not stored in _key.
                key = GeneBase64.SafeBase64Decode(common_key);
            }
            else
            {
                key = _key;
            }

            //暗号化
            byte[] encryptedMessage = AesEncrypt(planeText, key, _IV);

            //初期化ベクトルも一緒に付けておく
            byte[] crypt = new byte[_IV.Length + encryptedMessage.Length];
            // The layout is the IV (16 bytes) then the ciphertext. A 5-byte plaintext pads to one
            // 16-byte block, which gives 32 bytes and 43 Base64 characters once the '=' is
            // stripped.
            _IV.CopyTo(crypt, 0);
            encryptedMessage.CopyTo(crypt, _IV.Length);

            //Base64に変換して送信文字列
            string ret = GeneBase64.SafeBase64Encode(crypt);

            return ret;

        }

        /// <summary>
        /// Base64で戻された暗号文を復号
        /// </summary>
        /// <param name="str">暗号文</param>
        public string Decrypt(string str, string common_key = "")
        {         

            //Base64で戻された文字列をバイト配列に変換
            byte[] strbytes = GeneBase64.SafeBase64Decode(str);

            byte[] IV = new byte[IV_SIZE];
            // Input must decode to at least 16 bytes; fewer makes this size negative and the
            // allocation throws.
            byte[] decrypted = new byte[strbytes.Length - IV_SIZE];
            System.Buffer.BlockCopy(strbytes, 0, IV, 0, IV_SIZE);
            // Everything after the IV is ciphertext; its length must be a multiple of 16, or the
            // final flush throws a CryptographicException.
            System.Buffer.BlockCopy(strbytes, IV_SIZE, decrypted, 0, decrypted.Length);

            byte[] key;
            if (!string.IsNullOrEmpty(common_key))
            {
                key = GeneBase64.SafeBase64Decode(common_key);
            }
            else
            {
                key = _key;
            }

            //複合
            byte[] mes = AesDecrypt(decrypted, key, IV);

            //バイト配列を文字列に変換
            string ret = System.Text.Encoding.UTF8.GetString(mes);

            return ret;

        }

        /// <summary>
        /// AESで暗号化する
        /// </summary>
        /// <param name="source"></param>
        /// <param name="key"></param>
        /// <param name="iv"></param>
        /// <returns></returns>
        private byte[] AesEncrypt(byte[] source, byte[] key, byte[] iv)
        {

            //入出力用のメモリストリームとデータ変換の定義
            using (MemoryStream ms = new MemoryStream())
            using (CryptoStream cs = new CryptoStream(ms, _aes.CreateEncryptor(key, iv), CryptoStreamMode.Write))
            {

                // データを暗号化する
                cs.Write(source, 0, source.Length);
                // Emits the last padded block, so ToArray must come after it or the output lacks
                // its final block.
                cs.FlushFinalBlock();
                return ms.ToArray();

            }

        }

        /// <summary>
        /// AESで復号する
        /// </summary>
        /// <param name="source"></param>
        /// <param name="key"></param>
        /// <param name="iv"></param>
        /// <returns></returns>
        private byte[] AesDecrypt(byte[] source, byte[] key, byte[] iv)
        {

            //入出力用のメモリストリームとデータ変換の定義
            using (MemoryStream ms = new MemoryStream())
            using (CryptoStream cs = new CryptoStream(ms, _aes.CreateDecryptor(key, iv), CryptoStreamMode.Write))
            {
                // データを複号する
                cs.Write(source, 0, source.Length);
                // Checks and strips the PKCS7 padding; a wrong key or damaged data usually fails
                // here with a CryptographicException.
                cs.FlushFinalBlock();
                return ms.ToArray();
            }
        }

    }
}
