using System;

namespace PrivaLia.AppSpec
{
	/// <summary>
	/// Named categories of application objects.
	/// </summary>
	public static class AppSpecificationCategory
	{
		/// <summary>The category of reports.</summary>
		public const AppSpecCategory ReportSpec_ID = AppSpecCategory.Report;
	}
}
