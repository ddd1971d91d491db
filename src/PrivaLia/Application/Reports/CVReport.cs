using System;
using DataDynamics.ActiveReports;

namespace PrivaLia.Application.Reports
{
	/// <summary>
	/// A report of the application assembly (an ActiveReport shown on a report sheet).
	/// </summary>
	public class CVReport : ActiveReport
	{
		/// <summary>The name shown for the report.</summary>
		public string Name { get; set; }

		/// <summary>The report's record id (rights are kept by it).</summary>
		public long RecordId { get; set; }

		/// <summary>The sheet category (rights id) of the sheet showing the report.</summary>
		public long SheetCategory { get; set; }
	}
}
