using System;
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
	}
}
