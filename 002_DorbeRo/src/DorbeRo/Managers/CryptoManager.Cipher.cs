using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DorbeRo.Managers
{
	/// <summary>
	/// The cipher itself: the key is derived from the password and salt, the text goes through the
	/// algorithm T as UTF-8 and comes back as Base64.
	/// </summary>
	public partial class CryptoManager
	{
		/// <summary>
		/// Decrypt&lt;T&gt; with the same T and the same password, salt, iterations, hash, key size
		/// and vector reverses this.
		/// </summary>
		public string Encrypt<T>(string value) where T : SymmetricAlgorithm, new()
		{
			byte[] plain = Encoding.UTF8.GetBytes(value);
			using (var cipher = CreateCipher<T>())
			using (var stream = new MemoryStream())
			{
				// Disposing the CryptoStream writes the final padded block, so the array is read
				// only after this block closes.
				using (var crypto = new CryptoStream(stream, cipher.CreateEncryptor(), CryptoStreamMode.Write))
				{
					crypto.Write(plain, 0, plain.Length);
				}
				return Convert.ToBase64String(stream.ToArray());
			}
		}

		public string Decrypt<T>(string value) where T : SymmetricAlgorithm, new()
		{
			// Throws on text that is not Base64; a wrong key or corrupt data fails in the
			// decryptor while reading.
			byte[] encrypted = Convert.FromBase64String(value);
			using (var cipher = CreateCipher<T>())
			using (var stream = new MemoryStream(encrypted))
			using (var crypto = new CryptoStream(stream, cipher.CreateDecryptor(), CryptoStreamMode.Read))
			using (var reader = new StreamReader(crypto, Encoding.UTF8))
			{
				return reader.ReadToEnd();
			}
		}

		private static T CreateCipher<T>() where T : SymmetricAlgorithm, new()
		{
			var key = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(_password), Encoding.ASCII.GetBytes(_salt),
				_iterations, new HashAlgorithmName(_hash));
			var cipher = new T { Mode = CipherMode.CBC };
			// _keySize is in bits: 256 gives 32 key bytes. The ASCII bytes of _vector must match
			// T's block size, for example 16 for AES.
			cipher.Key = key.GetBytes(_keySize / 8);
			cipher.IV = Encoding.ASCII.GetBytes(_vector);
			return cipher;
		}
	}
}
