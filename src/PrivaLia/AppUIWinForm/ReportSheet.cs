using System;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using PrivaLia.Application.Reports;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Sheet showing one of the application's reports.
	/// </summary>
	public class ReportSheet : Sheet
	{
		private CVReport report;

		/// <summary>
		/// The report shown.
		/// </summary>
		public CVReport Report
		{
			get { return report; }
			set { report = value; }
		}

		/// <summary>
		/// Object name of the sheet (the name its context knows it by).
		/// </summary>
		public string SheetName
		{
			get { return SheetContext.SheetName; }
			set { SheetContext.SheetName = value; }
		}

		/// <summary>
		/// Object name of the binder holding the sheet.
		/// </summary>
		public string BinderName
		{
			get { return SheetContext.BinderName; }
			set { SheetContext.BinderName = value; }
		}

		/// <summary>
		/// Runs the report on the sheet's filter the first time the sheet is shown, and shows its
		/// records under an Export menu of the formats the binder controller exports to.
		/// </summary>
		public override void Initialize(bool loadInitialContext)
		{
			if (report == null || report.State != ActiveReport.ReportState.Inactive)
			{
				return;
			}
			CVReportsManager.Run(report, Filter);
			ToolStripDropDownButton export = new ToolStripDropDownButton("Export");
			foreach (ReportExportType format in Enum.GetValues(typeof(ReportExportType)))
			{
				export.DropDownItems.Add(format.ToString(), null, (sender, e) => BinderController.ExportReport(format));
			}
			ToolStrip tools = new ToolStrip { Dock = DockStyle.Top };
			tools.Items.Add(export);
			Controls.Add(new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, DataSource = report.DataSource });
			Controls.Add(tools);
		}
	}
}
