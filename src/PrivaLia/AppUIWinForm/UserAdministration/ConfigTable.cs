using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.DB.Transaction;

namespace PrivaLia.AppUIWinForm.UserAdministration
{
	/// <summary>
	/// Fills a configuration sheet with a grid over one table of the forms data: its rows are fetched from the
	/// server the first time, edits are pending data, committed with the others; read-only without the
	/// sheet's modify right.
	/// </summary>
	internal static class ConfigTable
	{
		internal static void Show(Sheet sheet, string tableName)
		{
			if (sheet.Controls.Count > 0)
			{
				return;
			}
			DataEngine engine = CVEngine.Instance.DataEngine;
			if (engine.FormsDS.Tables[tableName].Rows.Count == 0)
			{
				engine.FillData(tableName, string.Empty);
			}
			bool canModify = CVEngine.Instance.CurrentUser.EffectiveObjectRights.GetRights(sheet.RecordId).CanModify;
			sheet.Controls.Add(new ConfigGrid
			{
				Name = tableName,
				Dock = DockStyle.Fill,
				DataSource = engine.FormsDS.Tables[tableName],
				ReadOnly = !canModify,
				AllowUserToAddRows = canModify,
				AllowUserToDeleteRows = canModify
			});
		}

		/// <summary>
		/// The grid of a configuration table. Mono's grid adds the record of its new row twice over the list, storing an empty
		/// record and losing the typed one; here entering the new row adds a record to the table, which the grid then edits as
		/// any other, and a record so added and left blank is taken away again when the grid is validated (it loses the focus,
		/// or a commit validates it). Validation ends the edit, so that a commit takes it. A row deleted by the user moves the
		/// grid onto the row before it, not onto the new row.
		/// </summary>
		private sealed class ConfigGrid : DataGridView
		{
			private DataRow added;
			private object[] blank;
			private bool deleting;

			protected override void OnKeyDown(KeyEventArgs e)
			{
				deleting = e.KeyCode == Keys.Delete;
				if (deleting && SelectedRows.Count > 1)
				{
					// Mono's grid loses its selection when the current row goes, amid its deletes: several rows go one at a time.
					foreach (DataGridViewRow row in SelectedRows.Cast<DataGridViewRow>().ToArray())
					{
						ClearSelection();
						row.Selected = true;
						base.OnKeyDown(e);
					}
				}
				else
				{
					base.OnKeyDown(e);
				}
				deleting = false;
			}

			protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
			{
				if (rowIndex >= 0 && rowIndex == NewRowIndex && (deleting || IsBlank()))
				{
					// Off the last row, deleted (here still in the grid) or added and left blank.
					rowIndex -= deleting ? 2 : 1;
				}
				else if (rowIndex >= 0 && rowIndex == NewRowIndex)
				{
					DataTable table = (DataTable)DataSource;
					added = table.NewRow();
					blank = added.ItemArray;
					// Mono's grid does not show a record added to an empty list: the table is bound again around it.
					DataSource = rowIndex == 0 ? null : table;
					table.Rows.Add(added);
					DataSource = table;
				}
				return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
			}

			protected override void OnValidated(EventArgs e)
			{
				if (IsBlank())
				{
					CurrentCell = null;
					added.Delete();
				}
				BindingContext[DataSource].EndCurrentEdit();
				base.OnValidated(e);
			}

			/// <summary>Ends the cell's edit; true when the record the grid added is still blank.</summary>
			private bool IsBlank()
			{
				EndEdit();
				return added != null && added.RowState == DataRowState.Added && added.ItemArray.SequenceEqual(blank);
			}
		}
	}
}
