using System;

namespace PrivaLia.Config
{
	/// <summary>
	/// The settings of the environment the desktop is connected to.
	/// </summary>
	[Serializable]
	public class EnvironmentSettings
	{
		private string name = string.Empty;
		private string helpPageUrl = string.Empty;

		/// <summary>
		/// The environment's name.
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value ?? string.Empty; }
		}

		/// <summary>
		/// The address of the help pages (empty: none).
		/// </summary>
		public string HelpPageUrl
		{
			get { return helpPageUrl; }
			set { helpPageUrl = value ?? string.Empty; }
		}
	}
}
