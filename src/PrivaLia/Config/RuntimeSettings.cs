using System;
using PrivaLia.AppSpec.Settings;

namespace PrivaLia.Config
{
	/// <summary>
	/// The settings the engine received from the server for this session.
	/// </summary>
	public static class RuntimeSettings
	{
		private static EnvironmentSettings environmentSettings = new EnvironmentSettings();
		private static DocumentManagementSettings documentManagementSettings;

		/// <summary>
		/// The name of the environment (empty until the settings arrive).
		/// </summary>
		public static string Name
		{
			get { return environmentSettings.Name; }
		}

		/// <summary>
		/// The environment's settings (never null).
		/// </summary>
		public static EnvironmentSettings EnvironmentSettings
		{
			get { return environmentSettings; }
			set { environmentSettings = value ?? new EnvironmentSettings(); }
		}

		/// <summary>
		/// The document management settings (a LaserficheSettings when Laserfiche is used); null until
		/// the settings arrive.
		/// </summary>
		public static DocumentManagementSettings DocumentManagementSettings
		{
			get { return documentManagementSettings; }
			set { documentManagementSettings = value; }
		}
	}
}
