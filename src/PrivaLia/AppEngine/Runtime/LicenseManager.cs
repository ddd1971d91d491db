using System;
using PrivaLia.AppSpec.Settings;

namespace PrivaLia.AppEngine.Runtime
{
	/// <summary>
	/// Answers licence questions from what the application server says. Nothing on the client can
	/// grant a licence: with no server answer every component is unlicensed.
	/// </summary>
	public class LicenseManager
	{
		private readonly ConnectionManager connectionManager;
		private PrivaLiaComponent[] licensedComponents;
		private DateTime expirationDate = DateTime.MaxValue;

		/// <summary>
		/// Creates the licence manager asking through the given connection.
		/// </summary>
		public LicenseManager(ConnectionManager connectionManager)
		{
			this.connectionManager = connectionManager;
		}

		/// <summary>
		/// True when the server licenses the component. The server's answer is kept for the session;
		/// when the server cannot be asked the answer is false.
		/// </summary>
		public bool IsLicensed(PrivaLiaComponent component)
		{
			if (!LoadLicence())
				return false;

			return Array.IndexOf(licensedComponents, component) >= 0;
		}

		/// <summary>
		/// The warning the desktop shows when the licence has expired or expires within the given
		/// number of days; empty otherwise (and when the server cannot be asked).
		/// </summary>
		public string GetDesktopWarningMessage(int daysBeforeExpiration)
		{
			if (!LoadLicence() || expirationDate == DateTime.MaxValue || expirationDate == DateTime.MinValue)
				return string.Empty;

			TimeSpan remaining = expirationDate.ToUniversalTime().Date - DateTime.UtcNow.Date;
			if (remaining.TotalDays < 0)
				return "Your PrivaLia license has expired.";
			if (remaining.TotalDays <= daysBeforeExpiration)
			{
				int days = (int)remaining.TotalDays;
				return days == 1 ? "Your PrivaLia license expires in 1 day." :
					string.Format("Your PrivaLia license expires in {0} days.", days);
			}
			return string.Empty;
		}

		/// <summary>
		/// Forgets the server's answer, so that the next question asks again (after a reconnect).
		/// </summary>
		internal void Reset()
		{
			licensedComponents = null;
			expirationDate = DateTime.MaxValue;
		}

		private bool LoadLicence()
		{
			if (licensedComponents != null)
				return true;

			if (connectionManager == null || connectionManager.AppServerClientAPI == null || !connectionManager.Connected)
				return false;

			try
			{
				connectionManager.SetCallContext();
				PrivaLiaComponent[] components = connectionManager.AppServerClientAPI.GetLicensedComponents();
				DateTime expires = connectionManager.AppServerClientAPI.GetLicenseExpirationDate();
				expirationDate = expires;
				licensedComponents = components ?? new PrivaLiaComponent[0];
				return true;
			}
			catch (Exception e)
			{
				connectionManager.HandleCallFailure(e);
				return false;
			}
		}
	}
}
