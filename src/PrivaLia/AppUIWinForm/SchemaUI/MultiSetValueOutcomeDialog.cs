/*
 * Lets the user pick one table and several of its columns, and returns one set-value outcome per
 * checked column. When the dialog loads, it lists the schema's data and lookup table names.
 * Choosing a table fills the checked list from that table's columns in the schema DataSet. OK
 * turns the checked columns into outcomes and closes the dialog, but only when a table is chosen
 * and at least one column is checked.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.AppSpec.DB;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.AppSpec.Rules.Outcomes;
using PrivaLia.DB.Schema;

namespace PrivaLia.AppUIWinForm.SchemaUI
{
	/// <summary>
	/// Modal dialog choosing several fields of a table, making a set-value outcome for each.
	/// </summary>
	public class MultiSetValueOutcomeDialog : Form
	{
		private readonly ComboBox tableBox;
		private readonly CheckedListBox fieldList;
		/// <summary>
		/// Null until OK succeeds, so a caller reading Outcomes after Cancel gets null.
		/// </summary>
		private List<RuleOutcomeSpec> outcomes;

		/// <summary>
		/// Creates the dialog; the tables are listed when it is shown.
		/// </summary>
		public MultiSetValueOutcomeDialog()
		{
			Text = "Set Values";
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			ClientSize = new Size(340, 380);

			tableBox = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, Sorted = true };
			tableBox.SelectedIndexChanged += OnTableSelected;
			// Because the list is Sorted, the outcomes come out in alphabetical column order, not
			// in schema column order.
			fieldList = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false, Sorted = true };
			// This button has no DialogResult, so a click keeps the dialog open until OnOk sets
			// one; an incomplete choice therefore leaves it open.
			Button okButton = new Button { Text = "OK" };
			okButton.Click += OnOk;
			Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);

			// The Fill list is added first so that the Top and Bottom controls added after it
			// claim their edges and the list takes the remaining space.
			Controls.Add(fieldList);
			Controls.Add(tableBox);
			Controls.Add(buttons);
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		/// <summary>
		/// One set-value outcome (SetValueOutcomeSpec) for each chosen field.
		/// </summary>
		public List<RuleOutcomeSpec> Outcomes
		{
			get { return outcomes; }
		}

		/// <summary>
		/// Lists the schema's data and lookup tables.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			tableBox.Items.Clear();
			foreach (string table in SchemaManager.Schema.GetTableNames(TableTypes.Data | TableTypes.Lookup))
			{
				tableBox.Items.Add(table);
			}
		}

		private void OnTableSelected(object sender, System.EventArgs e)
		{
			fieldList.Items.Clear();
			string table = tableBox.SelectedItem as string;
			DataSet schema = SchemaManager.Schema.SchemaDataSet;
			// A name listed by GetTableNames that is absent from SchemaDataSet leaves the field
			// list empty, so OK then does nothing.
			if (table != null && schema.Tables.Contains(table))
			{
				foreach (DataColumn column in schema.Tables[table].Columns)
				{
					fieldList.Items.Add(column.ColumnName);
				}
			}
		}

		private void OnOk(object sender, System.EventArgs e)
		{
			string table = tableBox.SelectedItem as string;
			// With nothing chosen, the method returns without closing, and any earlier Outcomes
			// list is kept.
			if (table == null || fieldList.CheckedItems.Count == 0)
			{
				return;
			}
			// Each successful OK builds a fresh list, so it replaces any earlier result.
			outcomes = new List<RuleOutcomeSpec>();
			foreach (object field in fieldList.CheckedItems)
			{
				SetValueOutcomeSpec outcome = new SetValueOutcomeSpec();
				// The checked item is the column name string added in OnTableSelected.
				outcome.TargetField = new TableFieldSpec(table, field.ToString());
				outcomes.Add(outcome);
			}
			// Setting DialogResult closes the modal dialog.
			DialogResult = DialogResult.OK;
		}
	}
}
