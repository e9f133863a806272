/*
 * Encrypts and decrypts asset bundle bytes with one static RijndaelManaged instance. Its key and
 * IV are both derived from a password with Rfc2898DeriveBytes when the class is first used. Each
 * call creates a new transform and processes the whole input in one TransformFinalBlock call.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

namespace Prirerex
{
namespace Asset
{
/// <summary>
/// アセットバンドルの暗号化
/// </summary>
public static class AssetBundleEncrypt
{
	const string Password = "PASSWORD_PLACEHOLDER";
	static RijndaelManaged aes;
	static readonly byte[] Salt = new byte[32];

	static AssetBundleEncrypt()
	{
		var pass = new Rfc2898DeriveBytes(Password, Salt);
		aes = new RijndaelManaged();
		// Key and IV come from consecutive GetBytes calls on the same generator, so the IV is the
		// bytes after the key, sized by the instance's default key and block sizes.
		aes.Key = pass.GetBytes(aes.KeySize / 8);
		aes.IV = pass.GetBytes(aes.BlockSize / 8);
	}

	/// <summary>
	/// 暗号化
	/// </summary>
	/// <returns>暗号化データ</returns>
	/// <param name="input">入力データ</param>
	public static byte[] Encrypt(byte[] input)
	{
		using(ICryptoTransform encryptor = aes.CreateEncryptor()){
			return encryptor.TransformFinalBlock(input, 0, input.Length);
		}
	}

	/// <summary>
	/// 復号
	/// </summary>
	/// <returns>復号データ</returns>
	/// <param name="input">入力データ</param>
	public static byte[] Decrypt(byte[] input)
	{
		// Input that is not valid output of Encrypt with this key can make this throw;
		// AssetBundleDecryptAsync catches that and passes on null.
		using(ICryptoTransform decryptor = aes.CreateDecryptor()){
			return decryptor.TransformFinalBlock(input, 0, input.Length);
		}
	}
}
} // namespace Asset
} // namespace Prirerex
