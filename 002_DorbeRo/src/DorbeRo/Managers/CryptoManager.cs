using System.Security.Cryptography;

namespace DorbeRo.Managers
{
	/// <summary>
	/// Encrypts and decrypts strings using a custom AES key and IV.
	/// </summary>
	public partial class CryptoManager : ICryptoManager
	{
		private static int    _iterations = 2;
		private static int    _keySize    = 256;
		private static string _hash       = "SHA1";
		private static string _salt       = "SALT_PLACEHOLDER";
		private static string _vector     = "IV_PLACEHOLDER16";                // 16 exactly chars long
		private static string _password   = "PASSWORD_PLACEHOLDER";

		/// <summary>
		/// Encrypt and Decrypt must use the same AES type and the same static settings, or Decrypt
		/// cannot read what Encrypt wrote.
		/// </summary>
		public string Encrypt(string value)
		{
			return Encrypt<AesManaged>(value);
		}

		public string Decrypt(string value)
		{
			return Decrypt<AesManaged>(value);
		}
	}
}
