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

		/// <summary>The table reported on.</summary>
		public string TableName { get; set; }

		/// <summary>The field whose values the report counts the table's records by.</summary>
		public string FieldName { get; set; }

		/// <summary>True when every user may read the report.</summary>
		public bool IsShared { get; set; }
	}
}
