using System;

namespace PrivaLia.AppSpec.Reports
{
	/// <summary>
	/// Kinds of reports users create.
	/// </summary>
	public enum ReportType
	{
		/// <summary>A chart.</summary>
		Chart,
		/// <summary>A pivot table.</summary>
		Pivot
	}
}
