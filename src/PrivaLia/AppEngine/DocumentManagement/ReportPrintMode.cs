using System;

namespace PrivaLia.AppEngine.DocumentManagement
{
	/// <summary>
	/// What is done with a generated report file.
	/// </summary>
	public enum ReportPrintMode
	{
		/// <summary>Print it on the default printer.</summary>
		Print,
		/// <summary>Print it on a named printer.</summary>
		PrintTo,
		/// <summary>Print it through the PDF reader's /p switch.</summary>
		G2PViaAdobe,
		/// <summary>Only save it.</summary>
		SaveOnly,
		/// <summary>Open it with its program.</summary>
		Display,
	}
}
