using System;

namespace PrivaLia.Application.Reports
{
	/// <summary>
	/// Formats a report can be exported to, in the order of the export dialog's filter.
	/// </summary>
	public enum ReportExportType
	{
		/// <summary>Portable Document Format.</summary>
		PDF,
		/// <summary>HTML page.</summary>
		HTML,
		/// <summary>Rich Text Format.</summary>
		RTF,
		/// <summary>Excel workbook.</summary>
		Excel,
		/// <summary>Plain text.</summary>
		Text
	}
}
