using System;

namespace PrivaLia.Utility.Instrumentation
{
	/// <summary>
	/// Naming of logging sources.
	/// </summary>
	public static class InstrumentationUtil
	{
		private const string Prefix = "PrivaLia.";
		private static string instrumentationName;

		/// <summary>
		/// The name of the running program ("Desktop"), written with every logged event.
		/// </summary>
		public static string InstrumentationName
		{
			get { return instrumentationName; }
			set { instrumentationName = value; }
		}

		/// <summary>
		/// The full name of a logging source or event log source: "Desktop" gives
		/// "PrivaLia.Desktop"; a name that already starts with "PrivaLia." is kept.
		/// </summary>
		public static string FormatObjectName(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return "PrivaLia";
			}
			return name.StartsWith(Prefix, StringComparison.Ordinal) ? name : Prefix + name;
		}
	}
}
