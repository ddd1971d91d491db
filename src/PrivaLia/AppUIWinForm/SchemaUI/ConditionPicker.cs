using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec.Rules.Base;

namespace PrivaLia.AppUIWinForm.SchemaUI
{
	/// <summary>
	/// Modal dialog choosing existing rule conditions to reuse in a rule.
	/// </summary>
	public class ConditionPicker : Form
	{
		private readonly CheckedListBox conditionList;
		private List<RuleConditionSpec> ruleConditionSpecs = new List<RuleConditionSpec>();

		/// <summary>
		/// Creates the dialog over the rules engine's conditions.
		/// </summary>
		public ConditionPicker()
		{
			Text = "Existing Conditions";
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			ClientSize = new Size(360, 380);

			conditionList = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false, DisplayMember = "ConditionName" };
			foreach (RuleConditionSpec condition in CVEngine.Instance.RulesEngine.ConditionSpecs)
			{
				conditionList.Items.Add(condition);
			}
			Button okButton = new Button { Text = "OK" };
			okButton.Click += OnOk;
			Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);

			Controls.Add(conditionList);
			Controls.Add(buttons);
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		/// <summary>
		/// The chosen conditions.
		/// </summary>
		public List<RuleConditionSpec> RuleConditionSpecs
		{
			get { return ruleConditionSpecs; }
		}

		private void OnOk(object sender, System.EventArgs e)
		{
			ruleConditionSpecs = new List<RuleConditionSpec>();
			foreach (object item in conditionList.CheckedItems)
			{
				ruleConditionSpecs.Add((RuleConditionSpec)item);
			}
			DialogResult = DialogResult.OK;
		}
	}
}
