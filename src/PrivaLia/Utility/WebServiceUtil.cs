using System;
using System.Security.Cryptography;
using System.Text;

namespace PrivaLia.Utility
{
	/// <summary>
	/// Helpers for values the server sends to the desktop.
	/// </summary>
	public static class WebServiceUtil
	{
		private const string TransmissionKeyPhrase = "PrivaLia.Transmission.DK.Key";
		private const string TransmissionIVPhrase = "PrivaLia.Transmission.DK.IV";

		/// <summary>
		/// Decrypts a Base64 text encrypted by the server with the desktop transmission key
		/// (Triple DES, CBC, PKCS7, UTF-8 text). Null or empty text gives an empty string.
		/// </summary>
		public static string DecryptFromTransmissionDK(string encrypted)
		{
			if (string.IsNullOrEmpty(encrypted))
			{
				return string.Empty;
			}
			byte[] plain = CryptoUtil.DecryptTripleDES(Convert.FromBase64String(encrypted),
				CryptoUtil.DeriveBytes(TransmissionKeyPhrase, 24), CryptoUtil.DeriveBytes(TransmissionIVPhrase, 8));
			return Encoding.UTF8.GetString(plain);
		}

		/// <summary>
		/// Encrypts a text for the desktop with the transmission key, as DecryptFromTransmissionDK
		/// reads it (Triple DES, CBC, PKCS7, UTF-8 text, Base64). Null or empty text gives an empty string.
		/// </summary>
		public static string EncryptToTransmissionDK(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return string.Empty;
			}
			using (TripleDES des = TripleDES.Create())
			{
				des.Key = CryptoUtil.DeriveBytes(TransmissionKeyPhrase, 24);
				des.IV = CryptoUtil.DeriveBytes(TransmissionIVPhrase, 8);
				des.Mode = CipherMode.CBC;
				des.Padding = PaddingMode.PKCS7;
				using (ICryptoTransform encryptor = des.CreateEncryptor())
				{
					byte[] plain = Encoding.UTF8.GetBytes(text);
					return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
				}
			}
		}
	}
}
