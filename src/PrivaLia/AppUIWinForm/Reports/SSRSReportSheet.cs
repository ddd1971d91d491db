using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec.Reports;
using PrivaLia.AppUIWinForm;

namespace PrivaLia.AppUIWinForm.Reports
{
	/// <summary>
	/// Sheet of a desktop report binder, showing a chart or pivot report defined by a report specification.
	/// </summary>
	public class SSRSReportSheet : Sheet
	{
		private ReportSpec reportSpecification;
		private ReportType reportType;

		/// <summary>
		/// The report's specification.
		/// </summary>
		public ReportSpec ReportSpecification
		{
			get { return reportSpecification; }
			set { reportSpecification = value; }
		}

		/// <summary>
		/// The kind of report (chart or pivot).
		/// </summary>
		public ReportType ReportType
		{
			get { return reportType; }
			set { reportType = value; }
		}

		/// <summary>
		/// Runs the report the first time the sheet is shown: the records of the specification's table
		/// counted by the values of its field, as bars (chart) or as a table (pivot).
		/// </summary>
		public override void Initialize(bool loadInitialContext)
		{
			if (reportSpecification == null || Controls.Count > 0 || string.IsNullOrEmpty(reportSpecification.TableName))
			{
				return;
			}
			string field = reportSpecification.FieldName;
			DataTable counts = new DataTable(reportSpecification.AppObjectName);
			counts.Columns.Add(field);
			counts.Columns.Add("Count", typeof(int));
			DataTable records = CVEngine.Instance.FillData(reportSpecification.TableName, string.Empty).Tables[0];
			foreach (DataRow record in records.Select(string.Empty, field))
			{
				string value = Convert.ToString(record[field]);
				DataRow[] found = counts.Select(string.Format("[{0}] = '{1}'", field, value.Replace("'", "''")));
				if (found.Length > 0)
					found[0]["Count"] = (int)found[0]["Count"] + 1;
				else
					counts.Rows.Add(value, 1);
			}
			if (reportType == ReportType.Pivot)
			{
				Controls.Add(new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, DataSource = counts });
				return;
			}
			Panel chart = new Panel { Dock = DockStyle.Fill, BackColor = Color.White };
			chart.Paint += (sender, e) =>
			{
				for (int i = 0; i < counts.Rows.Count; i++)
				{
					int y = 10 + i * 24;
					e.Graphics.DrawString(field + " " + counts.Rows[i][0], Font, Brushes.Black, 10, y);
					e.Graphics.FillRectangle(Brushes.SteelBlue, 120, y, 40 * (int)counts.Rows[i][1], 18);
				}
			};
			Controls.Add(chart);
		}
	}
}
