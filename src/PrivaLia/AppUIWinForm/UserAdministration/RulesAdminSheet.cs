/*
 * Shows every rule of the rules engine in a tree, each with its conditions and outcomes as child
 * nodes, above a row of buttons that act through the RulesEngineController. Initialize builds the
 * controls only once. Every button runs its action, skipping it when a rule is required but none
 * is selected, and then rebuilds the tree from the engine's current specs. The rebuild reselects
 * the previously selected object by reference. Selected and SelectedRule map the selected node
 * back to its spec or to the rule it belongs to, and all the button actions use them.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.AppSpec.Rules.Conditions;
using PrivaLia.AppSpec.Rules.Outcomes;
using PrivaLia.AppUICommon.Application.Binders;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUIWinForm;

namespace PrivaLia.AppUIWinForm.UserAdministration
{
	/// <summary>
	/// Sheet of the user administration binders: the rules with their conditions and outcomes.
	/// </summary>
	public class RulesAdminSheet : Sheet
	{
		private readonly RulesEngineController rulesController;
		private readonly System.Windows.Forms.TreeView ruleTree = new System.Windows.Forms.TreeView { Dock = DockStyle.Fill, HideSelection = false };
		private readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
		/// <summary>
		/// The type combos list the enum values, so SelectedItem is a boxed enum value that the
		/// button lambdas cast back.
		/// </summary>
		private readonly ComboBox ruleTypeBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DataSource = Enum.GetValues(typeof(RuleType)) };
		private readonly ComboBox conditionTypeBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DataSource = Enum.GetValues(typeof(ConditionType)) };
		private readonly ComboBox outcomeTypeBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DataSource = Enum.GetValues(typeof(OutcomeType)) };
		/// <summary>
		/// The checked state is passed to NewConditions and NewOutcomes only.
		/// </summary>
		private readonly CheckBox severalBox = new CheckBox { Text = "Several", AutoSize = true };

		/// <summary>
		/// Creates the sheet.
		/// </summary>
		public RulesAdminSheet(BinderController binderController, RulesEngineController rulesEngineController)
		{
			Name = "Rules";
			RecordId = AppRights.RulesAdminSheetCategory;
			rulesController = rulesEngineController;
			InitializeBinderController(binderController);
			InitializeRulesEngineController(rulesEngineController);
		}

		/// <summary>
		/// Shows the rules and the buttons working on them the first time the sheet is shown.
		/// </summary>
		public override void Initialize(bool loadInitialContext)
		{
			// The buttons panel gets a parent only at the end of this method, so repeated calls
			// return here and nothing is added twice; loadInitialContext is not used.
			if (buttons.Parent != null)
			{
				return;
			}
			buttons.Controls.Add(ruleTypeBox);
			AddButton("New Rule", () => rulesController.NewRule((RuleType)ruleTypeBox.SelectedItem));
			buttons.Controls.Add(conditionTypeBox);
			AddButton("New Condition", () => rulesController.NewConditions(SelectedRule(), (ConditionType)conditionTypeBox.SelectedItem, severalBox.Checked), true);
			buttons.Controls.Add(outcomeTypeBox);
			AddButton("New Outcome", () => rulesController.NewOutcomes(SelectedRule(), (OutcomeType)outcomeTypeBox.SelectedItem, severalBox.Checked), true);
			buttons.Controls.Add(severalBox);
			// Passes the selected spec only when it is a condition; otherwise the controller
			// receives null.
			AddButton("Add Existing Condition", () => rulesController.AddExistingCondition(SelectedRule(), Selected() as RuleConditionSpec), true);
			AddButton("Add Existing Outcome", () => rulesController.AddExistingOutcome(SelectedRule()), true);
			AddButton("Delete", DeleteSelected);
			AddButton("Consolidate Duplicates", ConsolidateSelected);
			AddButton("Delete Unused", () => { rulesController.DeleteUnusedConditions(); rulesController.DeleteUnusedOutcomes(); });
			AddButton("Undo", () => rulesController.UndoChanges(Selected()));
			AddButton("Undo All", rulesController.UndoAllChanges);
			AddButton("Commit", rulesController.UpdateRuleSpecs);
			// The tree is added first so that the Top button panel claims its edge and the tree
			// fills the rest.
			Controls.Add(ruleTree);
			Controls.Add(buttons);
			FillTree();
		}

		/// <summary>
		/// A button running the action (when needsRule, only while a rule or one of its items is selected).
		/// </summary>
		private void AddButton(string text, Action action, bool needsRule = false)
		{
			Button button = new Button { Text = text, AutoSize = true };
			// FillTree runs after every click, even when the action was skipped, so the tree
			// always reflects the engine's specs.
			button.Click += (sender, e) =>
			{
				if (!needsRule || SelectedRule() != null)
				{
					action();
				}
				FillTree();
			};
			buttons.Controls.Add(button);
		}

		/// <summary>
		/// One node per rule, its conditions and outcomes below it; the selected object stays selected.
		/// </summary>
		private void FillTree()
		{
			// The selection is captured before Clear and matched again by reference, so a spec
			// that has been replaced by a new instance is not reselected.
			AppObject selected = Selected();
			ruleTree.Nodes.Clear();
			foreach (RuleSpec rule in CVEngine.Instance.RulesEngine.RuleSpecs)
			{
				// The node text is the rule's name followed by its rule type in parentheses.
				TreeNode ruleNode = ruleTree.Nodes.Add(rule.AppObjectName + " (" + rule.RuleType + ")");
				ruleNode.Tag = rule;
				foreach (string name in rule.ConditionNames)
				{
					// The Tag is null when no condition has that name; such a node still counts as
					// inside its rule for SelectedRule.
					ruleNode.Nodes.Add(new TreeNode("If " + name) { Tag = CVEngine.Instance.RulesEngine.ConditionSpecs.Find(c => c.AppObjectName == name) });
				}
				foreach (string name in rule.OutcomeNames)
				{
					ruleNode.Nodes.Add(new TreeNode("Then " + name) { Tag = CVEngine.Instance.RulesEngine.OutcomeSpecs.Find(o => o.AppObjectName == name) });
				}
				ruleNode.Expand();
				// Checks the rule node and its children; a condition or outcome shared by several
				// rules ends up selected under the last of them.
				foreach (TreeNode node in new[] { ruleNode }.Concat(ruleNode.Nodes.Cast<TreeNode>()))
				{
					if (selected != null && node.Tag == selected)
					{
						ruleTree.SelectedNode = node;
					}
				}
			}
		}

		private AppObject Selected()
		{
			return ruleTree.SelectedNode == null ? null : ruleTree.SelectedNode.Tag as AppObject;
		}

		private RuleSpec SelectedRule()
		{
			TreeNode node = ruleTree.SelectedNode;
			// Only root nodes carry RuleSpec tags, so a node without one is a child, and its
			// Parent is the rule node.
			return node == null ? null : (node.Tag as RuleSpec ?? node.Parent.Tag as RuleSpec);
		}

		private void DeleteSelected()
		{
			AppObject selected = Selected();
			// With nothing selected, or with a node whose Tag is null, nothing is deleted.
			if (selected is RuleSpec)
			{
				rulesController.DeleteRule((RuleSpec)selected);
			}
			else if (selected is RuleConditionSpec)
			{
				rulesController.DeleteCondition((RuleConditionSpec)selected);
			}
			else if (selected is RuleOutcomeSpec)
			{
				rulesController.DeleteOutcome((RuleOutcomeSpec)selected);
			}
		}

		private void ConsolidateSelected()
		{
			AppObject selected = Selected();
			// A selected condition or outcome with no duplicates causes nothing at all; only a
			// selection that is neither, such as a rule or no selection, consolidates everything.
			if (selected is RuleConditionSpec && rulesController.FindDuplicateConditions((RuleConditionSpec)selected))
			{
				rulesController.ConsolidateDuplicateConditions((RuleConditionSpec)selected);
			}
			else if (selected is RuleOutcomeSpec && rulesController.FindDuplicateOutcomes((RuleOutcomeSpec)selected))
			{
				rulesController.ConsolidateDuplicateOutcomes((RuleOutcomeSpec)selected);
			}
			else if (!(selected is RuleConditionSpec) && !(selected is RuleOutcomeSpec))
			{
				rulesController.ConsolidateDuplicateConditionsAndOutcomes();
			}
		}
	}
}
