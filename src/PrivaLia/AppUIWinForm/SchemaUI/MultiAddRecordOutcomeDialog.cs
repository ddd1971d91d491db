/*
 * Lists the schema's data tables as checkboxes when the dialog loads. On OK it builds one
 * AddRecOutcomeSpec for each checked table, with a literal source identifier and the display name
 * "Add <table>". Each spec's object name is derived from "AddRecord_<table>" through
 * RuleUtil.IncrementRuleName against the rules engine's outcome specs. Outcomes stays null until
 * OK succeeds, so the caller should read it only after DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.AppEngine.Rules;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.AppSpec.Rules.Outcomes;
using PrivaLia.AppSpec.DB.Identifiers;
using PrivaLia.DB.Schema;

namespace PrivaLia.AppUIWinForm.SchemaUI
{
	/// <summary>
	/// Modal dialog choosing tables, making a named add-record outcome for each.
	/// </summary>
	public class MultiAddRecordOutcomeDialog : Form
	{
		private readonly CheckedListBox tableList;
		/// <summary>
		/// Null until OK is pressed with at least one table checked.
		/// </summary>
		private List<RuleOutcomeSpec> outcomes;

		/// <summary>
		/// Creates the dialog; the tables are listed when it is shown.
		/// </summary>
		public MultiAddRecordOutcomeDialog()
		{
			Text = "Add Records";
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			ClientSize = new Size(340, 380);

			// Sorted, so tables appear alphabetically whatever order the schema returns them in.
			tableList = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false, Sorted = true };
			Button okButton = new Button { Text = "OK" };
			okButton.Click += OnOk;
			Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);

			Controls.Add(tableList);
			Controls.Add(buttons);
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		/// <summary>
		/// One add-record outcome (AddRecOutcomeSpec) for each chosen table.
		/// </summary>
		public List<RuleOutcomeSpec> Outcomes
		{
			get { return outcomes; }
		}

		/// <summary>
		/// Lists the schema's data tables.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			tableList.Items.Clear();
			// The list is refilled on every load, so checks from an earlier showing are cleared.
			foreach (string table in SchemaManager.Schema.GetTableNames(TableTypes.Data))
			{
				tableList.Items.Add(table);
			}
		}

		private void OnOk(object sender, System.EventArgs e)
		{
			if (tableList.CheckedItems.Count == 0)
			{
				// With nothing checked the dialog stays open and Outcomes is left unchanged.
				return;
			}
			outcomes = new List<RuleOutcomeSpec>();
			// Checked items come in list order, which is alphabetical because the list is sorted.
			foreach (object item in tableList.CheckedItems)
			{
				string table = item.ToString();
				AddRecOutcomeSpec outcome = new AddRecOutcomeSpec();
				outcome.TableName = table;
				outcome.SourceDataIdentifier = new LiteralValueIdentifier();
				outcome.OutcomeName = string.Format("Add {0}", table);
				// For table "Orders" the base name is "AddRecord_Orders", which IncrementRuleName
				// checks against the existing outcome specs.
				outcome.AppObjectName = RuleUtil.IncrementRuleName(CVEngine.Instance.RulesEngine.OutcomeSpecs, string.Format("AddRecord_{0}", table));
				outcomes.Add(outcome);
			}
			DialogResult = DialogResult.OK;
		}
	}
}
