/*
 * Drives the rules engine and its admin sheet in a running client. A rule loaded at login stops at
 * a debugger panel on each age entry until Continue is pressed, and the admin sheet creates,
 * consolidates, deletes, undoes, commits, checks out and checks in rules. Click selects a tree
 * node and posts a sheet button click, Answer waits for the resulting dialog and closes it
 * (filling table and field in a TableFieldPicker), and Expect polls a flattened text of the tree.
 * Results are confirmed in the tree and in the server store's Rules.xml.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrivaLia.AppClient.Tests.Support;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppUIWinForm;
using PrivaLia.AppUIWinForm.SchemaUI;
using PrivaLia.AppUIWinForm.UserAdministration;
using Xunit;

namespace PrivaLia.AppClient.Tests
{
	public class RulesTests
	{
		[Fact]
		public void RulesLoadAtLoginAndEachEntryStopsAtTheBreakpointUntilContinueIsPressedThenSetsTheNote()
		{
			using (var session = Session.Start())
			{
				Desktop desktop = session.Desktop;
				Assert.Equal("MinorNote", desktop.Ui(a => PrivaLiaAppClient.AppClientRulesEngineController.RuleSummaries[0].AppObjectName));
				DataTests.OpenPeople(session);
				desktop.WaitFor(a => Drive.AnyControl<TextBox>(t => t.Name == "PersonAge") != null);
				foreach (string age in new[] { "15", "16" })
				{
					// Select-all, the two digits one key at a time, then Tab to leave the field,
					// which fires the entry rule.
					DataTests.Keys(desktop, "PersonAge", "ctrl+a " + age[0] + " " + age[1] + " Tab");
					desktop.WaitFor(a => Find.Form<RulesDebuggerPanel>() != null && Find.Form<RulesDebuggerPanel>().Visible);
					// The debugger form is read from a private field of the controller type; its
					// data dump is expected to show the entered age.
					Assert.Contains("Age=" + age, desktop.Ui(a => Find.Field<RuleDebuggerForm>(typeof(PrivaLia.AppClient.Controllers.AppClientRulesEngineController), "debuggerForm").DataDumpText));
					// While the breakpoint holds, the note keeps its earlier value: the first pass
					// sees the seeded note, and the second sees the Minor set by the first pass.
					Assert.Equal(age == "15" ? "Prefers e-mail" : "Minor", desktop.Ui(a => Drive.AnyControl<TextBox>(t => t.Name == "PersonNotes").Text));

					// The mouse presses Continue.
					int[] at = desktop.Ui(a =>
					{
						Button button = Drive.Control<Button>(Find.Form<RulesDebuggerPanel>(), b => b.Text == "Continue");
						// The button's centre is turned into screen coordinates because the
						// external tool moves the real pointer.
						System.Drawing.Point point = button.PointToScreen(new System.Drawing.Point(button.Width / 2, button.Height / 2));
						return new[] { point.X, point.Y };
					});
					System.Diagnostics.Process.Start("xdotool", "mousemove " + at[0] + " " + at[1] + " click 1").WaitForExit();
					// Both conditions are needed: the panel is hidden and the rule's outcome has
					// set the note.
					desktop.WaitFor(a => (Find.Form<RulesDebuggerPanel>() == null || !Find.Form<RulesDebuggerPanel>().Visible) && Drive.AnyControl<TextBox>(t => t.Name == "PersonNotes").Text == "Minor");
				}
				Assert.Equal("Rule MinorNote applied.", desktop.Ui(a => Find.Field<Label>(Find.Form<MainForm>().StatusBar, "messageLabel").Text));
			}
		}

		/// <summary>Selects the rules tree's node whose text starts with select (none: keep), then clicks the sheet's button later.</summary>
		private static void Click(Desktop desktop, string button, string select = null)
		{
			desktop.Ui(a =>
			{
				// args[0] is the button text and args[1] the node prefix. A null prefix matches no
				// node, so the current selection stays.
				string[] args = (string[])a;
				var tree = Drive.Control<System.Windows.Forms.TreeView>(Drive.AnyControl<RulesAdminSheet>());
				// Only top-level nodes and their direct children are searched, each parent before
				// its children, and the first match wins.
				var node = tree.Nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(n.Nodes.Cast<TreeNode>())).FirstOrDefault(n => args[1] != null && n.Text.StartsWith(args[1]));
				tree.SelectedNode = node ?? tree.SelectedNode;
				// The click is posted on the tree's parent because the button may open a modal
				// dialog that is answered afterwards.
				Drive.ClickLater(tree.Parent, args[0]);
			}, new[] { button, select });
		}

		/// <summary>Waits for the open form of that type name and closes it with the result, after choosing table and field in a table picker.</summary>
		private static void Answer(Desktop desktop, string formType, DialogResult result, string table = null, string field = null)
		{
			desktop.WaitFor(a => System.Windows.Forms.Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == (string)a && f.Visible), formType);
			desktop.Ui(a =>
			{
				object[] args = (object[])a;
				// Last takes the newest form of that name when several are open.
				Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().Last(f => f.GetType().Name == (string)args[0]);
				// A table picker is filled by selecting its table and field items and pressing OK;
				// any other form is closed by setting its DialogResult.
				if (form is TableFieldPicker)
				{
					Find.Field<ComboBox>(form, "tableBox").SelectedItem = args[2];
					Find.Field<ComboBox>(form, "fieldBox").SelectedItem = args[3];
					Drive.Control<Button>(form, b => b.Text == "OK").PerformClick();
				}
				else
				{
					form.DialogResult = (DialogResult)args[1];
				}
			}, new object[] { formType, result, table, field });
			// Waiting until the form is gone keeps the next step from acting while the dialog
			// still runs.
			desktop.WaitFor(a => !System.Windows.Forms.Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == (string)a), formType);
		}

		/// <summary>Waits until the rules tree (nodes as "rule[children]" joined by ',') ends with the text.</summary>
		private static void Expect(Desktop desktop, string treeEnd)
		{
			// Renders each top-level node as text[child,child] and joins them with commas, for
			// example "MinorNote (OnEntry)[If AgeUnder18,Then NoteMinor]".
			Func<string> tree = () => desktop.Ui(a => string.Join(",", Drive.Control<System.Windows.Forms.TreeView>(Drive.AnyControl<RulesAdminSheet>()).Nodes.Cast<TreeNode>()
				.Select(n => n.Text + "[" + string.Join(",", n.Nodes.Cast<TreeNode>().Select(c => c.Text).ToArray()) + "]").ToArray()));
			// Up to 50 tries 200 ms apart, about ten seconds, then the assert reports the last
			// tree text.
			for (int i = 0; i < 50 && !tree().EndsWith(treeEnd); i++)
			{
				System.Threading.Thread.Sleep(200);
			}
			Assert.EndsWith(treeEnd, tree());
		}

		[Fact]
		public void RulesAdminBehindTheLicenceCreatesConsolidatesDeletesUndoesAndChecksOutAndIn()
		{
			using (var session = Session.Start())
			{
				Desktop desktop = session.Desktop;
				// Rules are absent from the catalog, so the rules binder is made current and
				// opened through the controller.
				Assert.DoesNotContain("Configuration/Rules", desktop.Ui(a => Catalog.Paths()));
				desktop.Ui(a =>
				{
					var binders = PrivaLiaAppClient.AppClientBinderController;
					binders.SetCurrentAppItem(binders.RulesBinder);
					binders.OpenBinderAction.Invoke();
				});
				desktop.WaitFor(a => Drive.AnyControl<RulesAdminSheet>() != null);
				Expect(desktop, "MinorNote (OnEntry)[If AgeUnder18,Then NoteMinor]");

				Click(desktop, "New Rule");
				Answer(desktop, "TableFieldPicker", DialogResult.OK, "Person", "Age");
				Click(desktop, "New Condition", "OnEntryRule");
				Answer(desktop, "TableFieldPicker", DialogResult.OK, "Person", "Name");
				// With no prefix, the condition goes to the OnEntryRule still selected; the same
				// field a second time gives the name with suffix 1.
				Click(desktop, "New Condition");
				Answer(desktop, "TableFieldPicker", DialogResult.OK, "Person", "Name");
				Expect(desktop, "OnEntryRule (OnEntry)[If FieldCompareCondition_Person.Name,If FieldCompareCondition_Person.Name1]");
				// Consolidating the duplicate leaves a single Person.Name condition, so Commit
				// stores no Name1.
				Click(desktop, "Consolidate Duplicates", "If FieldCompareCondition_Person.Name");
				Click(desktop, "Add Existing Condition", "OnEntryRule");
				desktop.WaitFor(a => Find.Form<ConditionPicker>() != null && Find.Form<ConditionPicker>().Visible);
				desktop.Ui(a =>
				{
					var list = Find.Field<CheckedListBox>(Find.Form<ConditionPicker>(), "specList");
					list.SetItemChecked(list.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "AgeUnder18"), true);
					Drive.Control<Button>(Find.Form<ConditionPicker>(), b => b.Text == "OK").PerformClick();
				});
				// The outcome type is chosen in the sheet's combo box before New Outcome creates
				// it.
				desktop.Ui(a => Find.Field<ComboBox>(Drive.AnyControl<RulesAdminSheet>(), "outcomeTypeBox").SelectedItem = PrivaLia.AppSpec.Rules.Outcomes.OutcomeType.MessageBox);
				Click(desktop, "New Outcome");
				Expect(desktop, "OnEntryRule (OnEntry)[If FieldCompareCondition_Person.Name,If AgeUnder18,Then MessageBox]");
				Click(desktop, "Delete", "Then MessageBox");
				Answer(desktop, "MessageBoxForm", DialogResult.OK);
				Expect(desktop, "OnEntryRule (OnEntry)[If FieldCompareCondition_Person.Name,If AgeUnder18]");
				Click(desktop, "Commit");
				desktop.WaitFor(a => File.ReadAllText(Path.Combine((string)a, "Rules.xml")).Contains("OnEntryRule"), session.Server.StoreFolder);
				Assert.DoesNotContain("Person.Name1", File.ReadAllText(Path.Combine(session.Server.StoreFolder, "Rules.xml")));

				Click(desktop, "Delete", "MinorNote");
				Answer(desktop, "MessageBoxForm", DialogResult.OK);
				// The wait needs only the tree text to end with a bracket; the assert below checks
				// that MinorNote is gone.
				Expect(desktop, "]");
				Assert.DoesNotContain("MinorNote", desktop.Ui(a => Drive.Control<System.Windows.Forms.TreeView>(Drive.AnyControl<RulesAdminSheet>()).Nodes[0].Text));
				Click(desktop, "Undo All");
				Answer(desktop, "MessageBoxForm", DialogResult.OK);
				desktop.WaitFor(a => Drive.Control<System.Windows.Forms.TreeView>(Drive.AnyControl<RulesAdminSheet>()).Nodes[0].Text.StartsWith("MinorNote"));

				// CheckOutRules has a non-public setter, reached through reflection to turn
				// check-out on.
				desktop.Ui(a => typeof(CVEngine).GetProperty("CheckOutRules").GetSetMethod(true).Invoke(CVEngine.Instance, new object[] { true }));
				Click(desktop, "New Outcome", "MinorNote");
				// Editing with check-out on asks first and records the user in Rules.xml; Commit
				// asks again and removes that mark.
				Answer(desktop, "NagMessageBox", DialogResult.Yes);
				desktop.WaitFor(a => File.ReadAllText(Path.Combine((string)a, "Rules.xml")).Contains("checkedOutBy=\"demo\""), session.Server.StoreFolder);
				Click(desktop, "Commit");
				Answer(desktop, "NagMessageBox", DialogResult.Yes);
				desktop.WaitFor(a => !File.ReadAllText(Path.Combine((string)a, "Rules.xml")).Contains("checkedOutBy"), session.Server.StoreFolder);
				Assert.Contains("<item>MessageBox</item>", File.ReadAllText(Path.Combine(session.Server.StoreFolder, "Rules.xml")));
			}
		}
	}
}
