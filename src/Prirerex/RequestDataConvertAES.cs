namespace Prirerex
{
	/// <summary>
	/// Encrypts the request body with AES (Gene.GeneAes and the key set on it).
	/// The result is the IV and the ciphertext as URL-safe Base64.
	/// </summary>
	public class RequestDataConvertAES : RequestDataConvert
	{
		public Gene.GeneAes aes{get; set;}

		public override string Convert(string data)
		{
			return aes.Encrypt(data);
		}
	}
}
