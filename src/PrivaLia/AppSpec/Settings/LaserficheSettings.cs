using System;
using PrivaLia.Utility;

namespace PrivaLia.AppSpec.Settings
{
	/// <summary>
	/// How the desktop logs on to Laserfiche.
	/// </summary>
	[Serializable]
	public class LaserficheSettings : DocumentManagementSettings
	{
		/// <summary>Laserfiche settings.</summary>
		public LaserficheSettings()
		{
			DocumentManagementType = DocumentManagementType.Laserfiche;
		}

		/// <summary>True when the Windows account logs on (user name and password unused).</summary>
		public bool UseWindowsAuthentication { get; set; }

		/// <summary>The Laserfiche user.</summary>
		public string UserName { get; set; }

		/// <summary>The user's password, encrypted (CryptoUtil.DecryptTripleDESUTF8Bytes reads it).</summary>
		public string Password { get; set; }

		/// <summary>The Laserfiche repository (database).</summary>
		public string DatabaseName { get; set; }

		/// <summary>The Laserfiche server.</summary>
		public string ServerName { get; set; }
	}
}
