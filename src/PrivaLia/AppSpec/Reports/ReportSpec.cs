using System;
using PrivaLia.AppSpec;

namespace PrivaLia.AppSpec.Reports
{
	/// <summary>
	/// A report a user created (chart or pivot).
	/// </summary>
	[Serializable]
	public class ReportSpec : AppObject
	{
		/// <summary>An unnamed chart report.</summary>
		public ReportSpec()
			: base(AppSpecCategory.Report)
		{
		}

		/// <summary>Chart or pivot.</summary>
		public ReportType ReportType { get; set; }
	}
}
