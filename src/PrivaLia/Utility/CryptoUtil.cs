using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PrivaLia.Utility
{
	/// <summary>
	/// Encoding and decryption helpers shared with the server.
	/// </summary>
	public static class CryptoUtil
	{
		private const string SettingsKeyPhrase = "PrivaLia.Settings.TripleDES.Key";
		private const string SettingsIVPhrase = "PrivaLia.Settings.TripleDES.IV";

		/// <summary>
		/// Decrypts a Base64 text that holds UTF-8 bytes encrypted with the settings Triple DES
		/// key (CBC, PKCS7). Null or empty text gives an empty string.
		/// </summary>
		public static string DecryptTripleDESUTF8Bytes(string encrypted)
		{
			if (string.IsNullOrEmpty(encrypted))
			{
				return string.Empty;
			}
			byte[] plain = DecryptTripleDES(Convert.FromBase64String(encrypted),
				DeriveBytes(SettingsKeyPhrase, 24), DeriveBytes(SettingsIVPhrase, 8));
			return Encoding.UTF8.GetString(plain);
		}

		/// <summary>
		/// UU-encodes the bytes: every 3 bytes (the last group padded with zero bytes) become 4
		/// printable ASCII characters (6 bits + 32, with 0 written as '`'), and one final ASCII
		/// digit gives the number of pad bytes (0 to 2), so the exact length can be restored.
		/// </summary>
		public static byte[] UUEncodewPadInfo(byte[] data)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}
			int pad = (3 - data.Length % 3) % 3;
			int groups = (data.Length + pad) / 3;
			byte[] result = new byte[groups * 4 + 1];
			for (int g = 0; g < groups; g++)
			{
				int i = g * 3;
				int b0 = data[i];
				int b1 = i + 1 < data.Length ? data[i + 1] : 0;
				int b2 = i + 2 < data.Length ? data[i + 2] : 0;
				result[g * 4] = UUChar(b0 >> 2);
				result[g * 4 + 1] = UUChar(((b0 & 0x03) << 4) | (b1 >> 4));
				result[g * 4 + 2] = UUChar(((b1 & 0x0F) << 2) | (b2 >> 6));
				result[g * 4 + 3] = UUChar(b2 & 0x3F);
			}
			result[result.Length - 1] = (byte)('0' + pad);
			return result;
		}

		/// <summary>
		/// Decrypts data with Triple DES (CBC, PKCS7) under the given key and IV.
		/// </summary>
		internal static byte[] DecryptTripleDES(byte[] data, byte[] key, byte[] iv)
		{
			using (TripleDES des = TripleDES.Create())
			{
				des.Key = key;
				des.IV = iv;
				des.Mode = CipherMode.CBC;
				des.Padding = PaddingMode.PKCS7;
				using (ICryptoTransform decryptor = des.CreateDecryptor())
				using (MemoryStream output = new MemoryStream())
				{
					using (CryptoStream stream = new CryptoStream(output, decryptor, CryptoStreamMode.Write))
					{
						stream.Write(data, 0, data.Length);
					}
					return output.ToArray();
				}
			}
		}

		/// <summary>
		/// The first length bytes of the SHA-256 hash of the UTF-8 phrase.
		/// </summary>
		internal static byte[] DeriveBytes(string phrase, int length)
		{
			using (SHA256 sha = SHA256.Create())
			{
				byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(phrase));
				byte[] result = new byte[length];
				Array.Copy(hash, result, length);
				return result;
			}
		}

		private static byte UUChar(int sixBits)
		{
			return (byte)(sixBits == 0 ? '`' : sixBits + 32);
		}
	}
}
