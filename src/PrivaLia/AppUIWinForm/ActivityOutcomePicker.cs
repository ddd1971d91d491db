/*
 * Shows the outcome rows that pass an optional row filter in a list and returns the code of the
 * row the user picks. Each row is listed as its non-empty values joined with " - ". The code is
 * read from the first column whose name contains "Code", or from the first column if none does. OK
 * stays disabled until a row is selected, and double-clicking a row confirms it. After ShowDialog
 * returns OK, the caller reads OutcomeCode.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using PrivaLia.AppEngine.BusinessDomain;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Modal dialog choosing the outcome of an activity among the outcome lookup rows its filter allows.
	/// </summary>
	public class ActivityOutcomePicker : Form
	{
		/// <summary>
		/// View over the outcome table. The list box holds one entry per view row, in view order,
		/// so a list index is also a view index.
		/// </summary>
		private readonly DataView outcomes;
		private readonly DataColumn codeColumn;
		private readonly ListBox outcomeList;
		private readonly Button okButton;

		/// <summary>
		/// Creates the dialog over the rows of the outcome table that pass the filter.
		/// </summary>
		public ActivityOutcomePicker(Activity activity, DataTable outcomesTable, string outcomeFilter)
		{
			if (outcomesTable == null)
			{
				throw new ArgumentNullException("outcomesTable");
			}
			Text = "Select Outcome";
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			ClientSize = new Size(360, 320);

			// A null or empty filter leaves every row of the table in the view.
			outcomes = new DataView(outcomesTable);
			if (!string.IsNullOrEmpty(outcomeFilter))
			{
				outcomes.RowFilter = outcomeFilter;
			}
			// Chosen once, when the dialog is built. If the table has no columns this is null, and
			// OutcomeCode then always returns an empty string.
			codeColumn = FindCodeColumn(outcomesTable);

			Label current = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 24, TextAlign = ContentAlignment.MiddleLeft };
			current.Text = activity != null && !string.IsNullOrEmpty(activity.OutcomeDescription)
				? "Current outcome: " + activity.OutcomeDescription
				: string.Empty;

			outcomeList = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
			// Entries are added in the view's order, which is what lets OutcomeCode map the
			// selected index straight back to a row.
			foreach (DataRowView row in outcomes)
			{
				outcomeList.Items.Add(DescribeRow(row.Row));
			}
			// The handler reads okButton only when it runs, which is after the constructor has
			// assigned it.
			outcomeList.SelectedIndexChanged += (sender, e) => okButton.Enabled = outcomeList.SelectedIndex >= 0;
			outcomeList.DoubleClick += (sender, e) =>
			{
				if (outcomeList.SelectedIndex >= 0)
				{
					DialogResult = DialogResult.OK;
				}
			};

			okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Enabled = false };
			Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);

			// The list is added first so it is laid out last and fills the space left by the label
			// docked at the top and the buttons docked at the bottom.
			Controls.Add(outcomeList);
			Controls.Add(current);
			Controls.Add(buttons);
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		/// <summary>
		/// The code of the chosen outcome (empty when none).
		/// </summary>
		public string OutcomeCode
		{
			get
			{
				if (outcomeList.SelectedIndex < 0 || codeColumn == null)
				{
					return string.Empty;
				}
				// The list index picks the view row because the list was filled in view order. A
				// DBNull code also gives an empty string.
				object code = outcomes[outcomeList.SelectedIndex].Row[codeColumn];
				return code == null || code == DBNull.Value ? string.Empty : code.ToString();
			}
		}

		private static DataColumn FindCodeColumn(DataTable table)
		{
			foreach (DataColumn column in table.Columns)
			{
				// Case-insensitive substring match, so columns named "OutcomeCode" or "code" both
				// qualify, and the first match in column order wins.
				if (column.ColumnName.IndexOf("Code", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					return column;
				}
			}
			return table.Columns.Count > 0 ? table.Columns[0] : null;
		}

		/// <summary>
		/// Joins the row's values, skipping nulls, DBNull and empty strings. For example, the
		/// values "A1", DBNull and "Closed" give "A1 - Closed".
		/// </summary>
		private static string DescribeRow(DataRow row)
		{
			StringBuilder text = new StringBuilder();
			foreach (object value in row.ItemArray)
			{
				if (value == null || value == DBNull.Value || value.ToString().Length == 0)
				{
					continue;
				}
				if (text.Length > 0)
				{
					text.Append(" - ");
				}
				text.Append(value);
			}
			return text.ToString();
		}
	}
}
