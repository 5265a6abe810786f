using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Encrypts save games and other stored data: AES with a key derived from a fixed passphrase,
	/// a new random IV per text, stored in front of the cipher text; the result is Base64 text.
	/// </summary>
	public class SecurityHandler : ISecurityHandler
	{
		private const string Passphrase = "VeldaRia.Makinom.SecurityHandler";

		private byte[] key;

		public SecurityHandler()
		{
			using(SHA256 sha = SHA256.Create())
			{
				this.key = sha.ComputeHash(Encoding.UTF8.GetBytes(SecurityHandler.Passphrase));
			}
		}

		/// <summary>
		/// Encrypts the data.
		/// </summary>
		/// <param name="data">The data, e.g. the XML of a save game.</param>
		/// <returns>The encrypted data as Base64 text.</returns>
		public string SaveGame(string data)
		{
			using(Aes aes = Aes.Create())
			{
				aes.Key = this.key;
				aes.GenerateIV();
				using(MemoryStream stream = new MemoryStream())
				{
					stream.Write(aes.IV, 0, aes.IV.Length);
					using(CryptoStream crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
					{
						byte[] bytes = Encoding.UTF8.GetBytes(data != null ? data : "");
						crypto.Write(bytes, 0, bytes.Length);
					}
					return Convert.ToBase64String(stream.ToArray());
				}
			}
		}

		/// <summary>
		/// Decrypts data that SaveGame encrypted.
		/// </summary>
		/// <param name="data">The encrypted data.</param>
		/// <returns>The decrypted data, empty if the data can't be decrypted.</returns>
		public string LoadGame(string data)
		{
			if(string.IsNullOrEmpty(data))
			{
				return "";
			}
			try
			{
				byte[] bytes = Convert.FromBase64String(data.Trim());
				using(Aes aes = Aes.Create())
				{
					int ivLength = aes.BlockSize / 8;
					if(bytes.Length < ivLength)
					{
						throw new CryptographicException("The data is too short.");
					}
					byte[] iv = new byte[ivLength];
					Array.Copy(bytes, iv, ivLength);
					aes.Key = this.key;
					aes.IV = iv;
					using(MemoryStream stream = new MemoryStream(bytes, ivLength, bytes.Length - ivLength))
					using(CryptoStream crypto = new CryptoStream(stream, aes.CreateDecryptor(), CryptoStreamMode.Read))
					using(StreamReader reader = new StreamReader(crypto, Encoding.UTF8))
					{
						return reader.ReadToEnd();
					}
				}
			}
			catch(Exception ex)
			{
				if(ex is FormatException || ex is CryptographicException)
				{
					Debug.LogWarning("The data could not be decrypted: " + ex.Message);
					return "";
				}
				throw;
			}
		}
	}
}
