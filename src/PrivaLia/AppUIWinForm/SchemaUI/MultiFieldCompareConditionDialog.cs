/*
 * Builds one multi-field comparison condition for a single table. On load the dialog lists the
 * schema's data and lookup tables. Choosing a table clears the grid and fills the grid's field
 * choices from that table's columns in the schema data set. On OK it turns each grid row with a
 * field into a FieldValueCompare of that field against a literal value. It names the condition
 * after the table and fields and derives its object name from "FieldCompare_<table>" through
 * RuleUtil.IncrementRuleName against the rules engine's condition specs. Conditions stays null
 * until OK succeeds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using PrivaLia.AppEngine.Rules;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec.DB;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.AppSpec.Rules.Conditions;
using PrivaLia.AppSpec.DB.Identifiers;
using PrivaLia.DB.Schema;

namespace PrivaLia.AppUIWinForm.SchemaUI
{
	/// <summary>
	/// Modal dialog comparing several fields of a table with values, making one named
	/// multi-field condition (true when every field has its value).
	/// </summary>
	public class MultiFieldCompareConditionDialog : Form
	{
		private readonly ComboBox tableBox;
		private readonly DataGridView criteriaGrid;
		/// <summary>
		/// Its item list is replaced whenever another table is chosen, so every row always picks
		/// from the current table's columns.
		/// </summary>
		private readonly DataGridViewComboBoxColumn fieldColumn;
		/// <summary>
		/// Null until OK produces at least one field criterion.
		/// </summary>
		private List<RuleConditionSpec> conditions;

		/// <summary>
		/// Creates the dialog; the tables are listed when it is shown.
		/// </summary>
		public MultiFieldCompareConditionDialog()
		{
			Text = "Compare Fields";
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			ClientSize = new Size(420, 320);

			tableBox = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, Sorted = true };
			tableBox.SelectedIndexChanged += OnTableSelected;
			fieldColumn = new DataGridViewComboBoxColumn { Name = "Field", HeaderText = "Field" };
			criteriaGrid = new DataGridView
			{
				Dock = DockStyle.Fill,
				AllowUserToAddRows = true,
				AllowUserToDeleteRows = true,
				AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
			};
			criteriaGrid.Columns.Add(fieldColumn);
			criteriaGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Value", HeaderText = "Value" });
			Button okButton = new Button { Text = "OK" };
			okButton.Click += OnOk;
			Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);

			// The grid is added first so it fills the space between the table box at the top and
			// the buttons at the bottom. No accept button is set, so Enter stays with the grid.
			Controls.Add(criteriaGrid);
			Controls.Add(tableBox);
			Controls.Add(buttons);
			CancelButton = cancelButton;
		}

		/// <summary>
		/// The condition made (one RuleConditionMultiFieldCompare).
		/// </summary>
		public List<RuleConditionSpec> Conditions
		{
			get { return conditions; }
		}

		/// <summary>
		/// Lists the schema's data and lookup tables.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			tableBox.Items.Clear();
			// The flags combine, so both data and lookup tables are listed, sorted by the combo
			// box.
			foreach (string table in SchemaManager.Schema.GetTableNames(TableTypes.Data | TableTypes.Lookup))
			{
				tableBox.Items.Add(table);
			}
		}

		private void OnTableSelected(object sender, System.EventArgs e)
		{
			// Rows are cleared before the field choices so that no existing cell holds a field
			// missing from the new item list. A table absent from the schema data set leaves the
			// field list empty.
			criteriaGrid.Rows.Clear();
			fieldColumn.Items.Clear();
			string table = tableBox.SelectedItem as string;
			DataSet schema = SchemaManager.Schema.SchemaDataSet;
			if (table != null && schema.Tables.Contains(table))
			{
				foreach (DataColumn column in schema.Tables[table].Columns)
				{
					fieldColumn.Items.Add(column.ColumnName);
				}
			}
		}

		private void OnOk(object sender, System.EventArgs e)
		{
			// Commits the cell being edited so that a value still in its editor is included.
			criteriaGrid.EndEdit();
			string table = tableBox.SelectedItem as string;
			// With no table chosen the dialog stays open.
			if (table == null)
			{
				return;
			}
			RuleConditionMultiFieldCompare condition = new RuleConditionMultiFieldCompare();
			StringBuilder fields = new StringBuilder();
			foreach (DataGridViewRow row in criteriaGrid.Rows)
			{
				// Skips the grid's blank new-row placeholder and any row whose field was never
				// picked.
				if (row.IsNewRow || row.Cells[0].Value == null)
				{
					continue;
				}
				string field = row.Cells[0].Value.ToString();
				LiteralValueIdentifier value = new LiteralValueIdentifier();
				// An empty value cell compares against an empty string.
				value.Value = row.Cells[1].Value != null ? row.Cells[1].Value.ToString() : string.Empty;
				condition.FieldCriteria.Add(new FieldValueCompare(new TableFieldSpec(table, field), value));
				fields.Append(fields.Length > 0 ? ", " : string.Empty).Append(field);
			}
			// With no usable rows the dialog stays open and Conditions is unchanged.
			if (condition.FieldCriteria.Count == 0)
			{
				return;
			}
			// For table "Orders" with rows Status and Region, the name is "Compare Orders (Status,
			// Region)" and the base object name is "FieldCompare_Orders".
			condition.ConditionName = string.Format("Compare {0} ({1})", table, fields);
			condition.AppObjectName = RuleUtil.IncrementRuleName(CVEngine.Instance.RulesEngine.ConditionSpecs, string.Format("FieldCompare_{0}", table));
			conditions = new List<RuleConditionSpec> { condition };
			DialogResult = DialogResult.OK;
		}
	}
}
