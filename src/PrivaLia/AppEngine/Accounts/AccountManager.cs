using System;
using System.Security.Cryptography;
using System.Text;

namespace PrivaLia.AppEngine.Accounts
{
	/// <summary>
	/// Password hashing and password rules, shared by the desktop and the application server.
	/// </summary>
	public static class AccountManager
	{
		/// <summary>
		/// The smallest password length ValidatePassword accepts.
		/// </summary>
		private const int MinimumPasswordLength = 8;

		/// <summary>
		/// The hash stored for a user's password: SHA-256 of the lower-cased user name, a colon and the
		/// password (UTF-8), as Base64. The server keeps it as EffectiveUser.PasswordHash.
		/// </summary>
		public static string HashPW(string userName, string password)
		{
			string text = (userName ?? string.Empty).Trim().ToLowerInvariant() + ":" + (password ?? string.Empty);
			using (SHA256 sha = SHA256.Create())
			{
				return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(text)));
			}
		}

		/// <summary>
		/// True when the password follows the rules: at least eight characters with at least one digit
		/// and one upper-case letter.
		/// </summary>
		public static bool ValidatePassword(string userName, string password)
		{
			if (string.IsNullOrEmpty(password) || password.Length < MinimumPasswordLength)
				return false;

			bool hasDigit = false;
			bool hasUpper = false;
			foreach (char c in password)
			{
				if (char.IsDigit(c))
					hasDigit = true;
				else if (char.IsUpper(c))
					hasUpper = true;
			}
			return hasDigit && hasUpper;
		}
	}
}
