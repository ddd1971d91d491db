using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUICommon.EventArgs;
using PrivaLia.DB.Core;

namespace PrivaLia.AppUIWinForm.Navigation
{
	/// <summary>
	/// Shows a data context: the current record of each of its tables, one table at a time.
	/// </summary>
	public class DataContextPanel : UserControl
	{
		private readonly DataController dataController;
		private readonly UserPrefsController userPrefsController;
		private readonly bool debugMode;
		private readonly ComboBox tableBox;
		private readonly DataGridView recordGrid;
		private readonly Label expressionLabel;
		private DataSetCV contextDS;

		/// <summary>
		/// Creates the panel; in debug mode it also shows the expression being evaluated.
		/// </summary>
		public DataContextPanel(DataController dataController, UserPrefsController userPrefsController, bool debugMode)
		{
			this.dataController = dataController;
			this.userPrefsController = userPrefsController;
			this.debugMode = debugMode;

			expressionLabel = new Label { Dock = DockStyle.Top, Height = 22, TextAlign = ContentAlignment.MiddleLeft, Visible = debugMode };
			tableBox = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
			tableBox.SelectedIndexChanged += OnTableSelected;
			recordGrid = new DataGridView
			{
				Dock = DockStyle.Fill,
				ReadOnly = true,
				AllowUserToAddRows = false,
				AllowUserToDeleteRows = false,
				RowHeadersVisible = false,
				AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells
			};
			Controls.Add(recordGrid);
			Controls.Add(tableBox);
			Controls.Add(expressionLabel);
		}

		/// <summary>
		/// Shows the context, starting with the table (any table when it is empty or not in the context).
		/// </summary>
		public void SetDataViewContext(DataViewContext dataViewContext, string tableName)
		{
			tableBox.Items.Clear();
			recordGrid.DataSource = null;
			contextDS = dataViewContext != null ? dataViewContext.CreateContextDS() : null;
			expressionLabel.Text = dataViewContext != null && !string.IsNullOrEmpty(dataViewContext.ExpressionName)
				? "Expression: " + dataViewContext.ExpressionName
				: string.Empty;
			if (contextDS == null)
			{
				return;
			}
			int selected = 0;
			foreach (DataTable table in contextDS.Tables)
			{
				int index = tableBox.Items.Add(table.TableName);
				if (string.Equals(table.TableName, tableName, StringComparison.OrdinalIgnoreCase))
				{
					selected = index;
				}
			}
			if (tableBox.Items.Count > 0)
			{
				tableBox.SelectedIndex = selected;
			}
		}

		/// <summary>
		/// The handler that shows the active context again when the settings say the data context changed.
		/// </summary>
		public UpdateUISettingsEventHandler GetDataContextUpdateUISettingsEvent()
		{
			return OnUpdateUISettings;
		}

		private void OnUpdateUISettings(object sender, UISettingsEventArgs e)
		{
			if (e.Hint == UISettingsEventArgs.UISettingsHint.UpdateDataContext && dataController != null)
			{
				string table = tableBox.SelectedItem as string;
				SetDataViewContext(dataController.GetDataViewContext(), table);
			}
		}

		private void OnTableSelected(object sender, System.EventArgs e)
		{
			string tableName = tableBox.SelectedItem as string;
			recordGrid.DataSource = contextDS != null && tableName != null && contextDS.Tables.Contains(tableName)
				? contextDS.Tables[tableName]
				: null;
		}
	}
}
