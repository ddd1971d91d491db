using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Modal dialog editing the sort order of a table: a list of fields, each ascending or descending.
	/// </summary>
	public class SortDialog : Form
	{
		private readonly DataGridView grid;

		/// <summary>
		/// Creates the dialog showing the table's current sort order.
		/// </summary>
		public SortDialog(SortInfo[] sortInfoArray, string tableName)
		{
			Text = string.IsNullOrEmpty(tableName) ? "Sort" : "Sort " + tableName;
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			ClientSize = new Size(380, 280);

			grid = new DataGridView
			{
				Dock = DockStyle.Fill,
				AllowUserToAddRows = true,
				AllowUserToDeleteRows = true,
				RowHeadersVisible = true,
				AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
			};
			grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Field", HeaderText = "Field" });
			grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Descending", HeaderText = "Descending", FillWeight = 40 });
			if (sortInfoArray != null)
			{
				foreach (SortInfo sortInfo in sortInfoArray)
				{
					grid.Rows.Add(sortInfo.FieldName, sortInfo.Descending);
				}
			}

			Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
			Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);

			Controls.Add(grid);
			Controls.Add(buttons);
			CancelButton = cancelButton;
		}

		/// <summary>
		/// The sort order entered, in key order (rows without a field are left out).
		/// </summary>
		public SortInfo[] SortInfoArray
		{
			get
			{
				grid.EndEdit();
				List<SortInfo> sort = new List<SortInfo>();
				foreach (DataGridViewRow row in grid.Rows)
				{
					if (row.IsNewRow)
					{
						continue;
					}
					object fieldValue = row.Cells[0].Value;
					if (fieldValue == null || fieldValue.ToString().Trim().Length == 0)
					{
						continue;
					}
					object descending = row.Cells[1].Value;
					sort.Add(new SortInfo(fieldValue.ToString().Trim(), descending is bool && (bool)descending));
				}
				return sort.ToArray();
			}
		}
	}
}
