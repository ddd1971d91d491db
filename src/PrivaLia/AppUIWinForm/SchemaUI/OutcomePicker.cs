using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec.Rules.Base;

namespace PrivaLia.AppUIWinForm.SchemaUI
{
	/// <summary>
	/// Modal dialog choosing existing rule outcomes to add to a rule.
	/// </summary>
	public class OutcomePicker : Form
	{
		private readonly CheckedListBox outcomeList;
		private List<RuleOutcomeSpec> ruleOutcomeSpecs = new List<RuleOutcomeSpec>();

		/// <summary>
		/// Creates the dialog over the rules engine's outcomes, for the rule.
		/// </summary>
		public OutcomePicker(RuleSpec ruleSpec)
		{
			Text = ruleSpec != null ? "Existing Outcomes for " + ruleSpec : "Existing Outcomes";
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			ClientSize = new Size(360, 380);

			outcomeList = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false, DisplayMember = "OutcomeName" };
			foreach (RuleOutcomeSpec outcome in CVEngine.Instance.RulesEngine.OutcomeSpecs)
			{
				outcomeList.Items.Add(outcome);
			}
			Button okButton = new Button { Text = "OK" };
			okButton.Click += OnOk;
			Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);

			Controls.Add(outcomeList);
			Controls.Add(buttons);
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		/// <summary>
		/// The chosen outcomes.
		/// </summary>
		public List<RuleOutcomeSpec> RuleOutcomeSpecs
		{
			get { return ruleOutcomeSpecs; }
		}

		private void OnOk(object sender, System.EventArgs e)
		{
			ruleOutcomeSpecs = new List<RuleOutcomeSpec>();
			foreach (object item in outcomeList.CheckedItems)
			{
				ruleOutcomeSpecs.Add((RuleOutcomeSpec)item);
			}
			DialogResult = DialogResult.OK;
		}
	}
}
