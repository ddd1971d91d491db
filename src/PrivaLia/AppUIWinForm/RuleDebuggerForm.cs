using System;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Left side of the rules debugger: the rule stopped at, the item evaluated, the engine's
	/// message about it, and a Continue button.
	/// </summary>
	public class RuleDebuggerForm : UserControl
	{
		private readonly RulesEngineController rulesEngineController;
		private readonly System.Windows.Forms.TreeView ruleTree;
		private readonly TextBox dataDumpBox;

		/// <summary>
		/// Creates the debugger view; Continue runs the handler.
		/// </summary>
		public RuleDebuggerForm(RulesEngineController rulesEngineController, EventHandler onCloseClick)
		{
			this.rulesEngineController = rulesEngineController;
			ruleTree = new System.Windows.Forms.TreeView { Dock = DockStyle.Top, Height = 140, HideSelection = false };
			dataDumpBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
			Button continueButton = new Button { Text = "Continue", Dock = DockStyle.Bottom };
			if (onCloseClick != null)
			{
				continueButton.Click += onCloseClick;
			}
			Controls.Add(dataDumpBox);
			Controls.Add(ruleTree);
			Controls.Add(continueButton);
		}

		/// <summary>
		/// The engine's message about the point reached.
		/// </summary>
		public string DataDumpText
		{
			get { return dataDumpBox.Text; }
			set { dataDumpBox.Text = value ?? string.Empty; }
		}

		/// <summary>
		/// Background of the message (one colour before a rule is evaluated, another after).
		/// </summary>
		public Color DataDumpColor
		{
			get { return dataDumpBox.BackColor; }
			set { dataDumpBox.BackColor = value; }
		}

		/// <summary>
		/// Shows the rule stopped at, with the item (condition or outcome) being evaluated selected.
		/// </summary>
		public void SetCurrentNode(RuleSpec ruleSpec, object childItem)
		{
			ruleTree.BeginUpdate();
			ruleTree.Nodes.Clear();
			if (ruleSpec != null)
			{
				TreeNode ruleNode = ruleTree.Nodes.Add(ruleSpec.ToString());
				ruleTree.SelectedNode = ruleNode;
				if (childItem != null)
				{
					TreeNode childNode = ruleNode.Nodes.Add(childItem.ToString());
					ruleNode.Expand();
					ruleTree.SelectedNode = childNode;
				}
			}
			ruleTree.EndUpdate();
		}
	}
}
