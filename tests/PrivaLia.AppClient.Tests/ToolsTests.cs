/*
 * Opens Tools features inside a running desktop session and checks their effects on settings,
 * server files, caches and dialogs. Each test starts a Session and runs delegates on the desktop's
 * UI thread through Ui, reaching controls through Find.Field, Input.Raise and reflection. Anything
 * that shows a modal dialog goes through Later, which queues it with BeginInvoke so the Ui call
 * returns and a WaitFor can then find and drive the dialog. Tick makes the update manager's timer
 * fire at once. The static comments field carries a result from such a queued call back to a later
 * poll.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using PrivaLia.AppClient.Tests.Support;
using PrivaLia.AppClient.UI;
using PrivaLia.AppClient.Actions;
using PrivaLia.AppClient.Instrumentation;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppEngine.BusinessDomain;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec.Settings;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUIWinForm;
using PrivaLia.AppUiWpf.Dashboard.Activity;
using PrivaLia.AppUiWpf.DashboardManager;
using PrivaLia.Utility.Instrumentation;
using PrivaLia.Utility.Tracing;
using PrivaLia.WinFormCore;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace PrivaLia.AppClient.Tests
{
	/// <summary>
	/// Options, Change Password, Server Tasks, System Config and updates, the update timer's messages, the Dashboard
	/// Manager and activity comments.
	/// </summary>
	public class ToolsTests
	{
		/// <summary>
		/// Set on the UI thread by the queued GetComments call and read by a later WaitFor; it
		/// stays null until the comment dialog closes.
		/// </summary>
		private static string comments;

		[Fact]
		public void OptionsUserAndAdvancedTabsChangeTheirSettingsWhichSurviveARestart()
		{
			using (var session = Session.Start())
			{
				Desktop d = session.Desktop;
				// Both snapshots are space-joined values in the same order, compared position by
				// position further down.
				string before = d.Ui(a => Settings());
				d.Ui(a => Later(PrivaLiaAppClient.AppClientMainFormController.ToolsOptionsAction.Invoke));
				d.WaitFor(a => Find.Form<UserPrefDialog>() != null);
				string states = d.Ui(a =>
				{
					UserPrefDialog dialog = Find.Form<UserPrefDialog>();
					AppClientCheckBox[] boxes = All<AppClientCheckBox>(dialog).ToArray();
					AppClientCheckBox slow = boxes.Single(b => b.Text.StartsWith("Simulate")), connected = boxes.Single(b => b.Text == "Connected");
					// Every checkbox except slow simulation and Connected is clicked once,
					// flipping its setting. Those two are tested separately below and switched
					// back afterwards.
					foreach (AppClientCheckBox box in boxes.Except(new[] { slow, connected }))
					{
						Input.Raise(box, "Click", EventArgs.Empty);
					}
					foreach (AppClientComboBox combo in All<AppClientComboBox>(dialog))
					{
						// Setting SelectedIndex in code does not raise SelectionChangeCommitted,
						// so the event is raised by hand to make each combo apply its last item.
						combo.SelectedIndex = combo.Items.Count - 1;
						Input.Raise(combo, "SelectionChangeCommitted", EventArgs.Empty);
					}
					AppClientRichEdit delay = All<AppClientRichEdit>(dialog).Single();
					delay.Text = "750";
					// The delay box applies its value only on Leave, so the test raises Leave
					// after setting 750.
					Input.Raise(delay, "Leave", EventArgs.Empty);
					Input.Raise(All<AppActionButton>(dialog).First(b => b.Text == "Save Layout"), "Click", EventArgs.Empty);
					Input.Raise(slow, "Click", EventArgs.Empty);
					// With slow simulation on, the server search call must take at least 1000 ms
					// to produce "True". Simulation is switched off right after.
					Stopwatch call = Stopwatch.StartNew();
					CVEngine.Instance.GetDBSearches();
					string states = (call.ElapsedMilliseconds >= 1000) + " ";
					Input.Raise(slow, "Click", EventArgs.Empty);
					// Unchecking Connected must put the connection offline; checking it again must
					// reconnect.
					Input.Raise(connected, "Click", EventArgs.Empty);
					states += CVEngine.Instance.ConnectionManager.Offline + " ";
					Input.Raise(connected, "Click", EventArgs.Empty);
					// The last token is the technical help panel's visibility, which must follow
					// its checkbox toggle.
					return states + CVEngine.Instance.ConnectionManager.Connected + " " + Find.Form<MainForm>().TechnicalHelpPanel.Visible;
				});
				Assert.Equal("True True True True", states);
				// The toggled option hides the configuration catalog, so no catalog path may
				// contain "Configuration".
				Assert.DoesNotContain("Configuration", d.Ui(a => Catalog.Paths()));
				// Clear Cache asks for confirmation; answering Cancel leaves the caches in place
				// for later steps.
				d.Ui(a => Later(() => Input.Raise(All<AppActionButton>(Find.Form<UserPrefDialog>()).First(b => b.Text == "Clear Cache"), "Click", EventArgs.Empty)));
				d.WaitFor(a => Drive.CloseMessageBox(DialogResult.Cancel) != null);
				d.Ui(a => Find.Field<HorizontalDlgControlPanel>(Find.Form<UserPrefDialog>(), "controlPanel").OKButton.PerformClick());
				string after = d.Ui(a => Settings());
				// Zip pairs old and new values by position, and no pair may be equal. For example
				// "False 0" against "True 1" gives false, false, so every setting changed.
				Assert.DoesNotContain(true, before.Split(' ').Zip(after.Split(' '), (x, y) => x == y));

				// Exiting and logging in again must bring back exactly the saved settings.
				d.Ui(a => PrivaLiaAppClient.AppClientMainFormController.ExitAction.Invoke());
				d.WaitForExit();
				using (Desktop again = Desktop.Start("/host:127.0.0.1", "/port:" + session.Server.Port))
				{
					Session.LogIn(again, "demo", "Demo2026!");
					again.WaitFor(a => Find.Form<MainForm>() != null && Find.Form<MainForm>().Visible, timeoutMs: 60000);
					Assert.Equal(after, again.Ui(a => Settings()));
				}
			}
		}

		/// <summary>The settings the User and Advanced Options tabs change, as text.</summary>
		private static string Settings()
		{
			UISettings s = PrivaLiaAppClient.UISettings;
			return string.Join(" ", s.SimplifiedCatalogMode, s.DoubleClickApplicationItems, s.ShowBinderNamesInCatalog, s.ShowTechnicalHelpPanel,
				s.ShowDockingManagerHelp, s.ShowConnectedStateIndicator, s.SheetTabAlignment, s.BinderManagementMode, s.NavigationManagementMode,
				s.LayoutState, s.ErrorAction, s.ShowAppConfigCatalog, PrivaLiaAppClient.UserPrefsController.AutoCommitSettings.EnableAutoCommit,
				s.ClearTablesOnSearch, s.AutoSuggestDelay);
		}

		/// <summary>Every control of type T under root.</summary>
		private static IEnumerable<T> All<T>(Control root) where T : Control
		{
			// Searches depth-first and yields a control's descendants before the control itself.
			// Root is never yielded, and an empty Controls collection yields nothing.
			return root.Controls.Cast<Control>().SelectMany(c => All<T>(c).Concat(c is T ? new[] { (T)c } : new T[0]));
		}

		[Fact]
		public void OptionsLoggingUpdateSettingsRecreatesTheLogSourcesAndTracingAddsAndRemovesFiltersAndTriggers()
		{
			using (var session = Session.Start())
			{
				Desktop d = session.Desktop;
				string log = Path.Combine(session.Server.StoreFolder, "desktop.log");
				d.Ui(a => Later(PrivaLiaAppClient.AppClientMainFormController.ToolsOptionsAction.Invoke));
				d.WaitFor(a => Find.Form<UserPrefDialog>() != null);
				string listeners = d.Ui(a =>
				{
					LoggingConfigControl logging = All<LoggingConfigControl>(Find.Form<UserPrefDialog>()).Single();
					TreeViewAdv tree = Find.Field<TreeViewAdv>(logging, "treeView");
					// Selecting the first listener under the first group and raising Click loads
					// its settings into the property grid.
					tree.SelectedNode = tree.Nodes[0].Nodes[0];
					Input.Raise(tree, "Click", EventArgs.Empty);
					TraceListenerSettings settings = (TraceListenerSettings)Find.Field<PropertyGrid>(logging, "propertyGrid").SelectedObject;
					// The listener becomes a text writer whose InitializeData is the log path
					// passed in as a. Update then recreates the log sources from these settings.
					settings.TypeName = typeof(TextWriterTraceListener).FullName;
					settings.InitializeData = (string)a;
					Button update = Find.Field<HorizontalDlgControlPanel>(logging, "controlPanel").RefreshButton;
					Input.Raise(update, "Click", EventArgs.Empty);
					// The warning goes through the recreated sources; the log file is read only
					// after the Ui call returns.
					AppClientInstrumentor.AppClientMessages.Warning("Written through the new listener.");
					Input.Raise(update, "Click", EventArgs.Empty);
					// The tree's listener names stay "Console Debugger" after both updates.
					return string.Join(" ", tree.Nodes[0].Nodes.Cast<TreeNodeAdv>().Select(n => n.Text));
				}, log);
				Assert.Equal("Console Debugger", listeners);
				Assert.Contains("Written through the new listener.", File.ReadAllText(log));

				string tracing = d.Ui(a =>
				{
					TracingConfigControl control = All<TracingConfigControl>(Find.Form<UserPrefDialog>()).Single();
					TreeViewAdv tree = Find.Field<TreeViewAdv>(control, "treeView");
					string done = "";
					foreach (string group in new[] { "Filters/Event Filters", "Triggers/Block Triggers" })
					{
						// Finds "Filters/Event Filters" or "Triggers/Block Triggers" by splitting
						// at '/'. The node is looked up again before each step, so every step sees
						// the tree as the last menu action left it.
						Func<TreeNodeAdv> node = () => tree.Nodes.Cast<TreeNodeAdv>().Single(n => n.Text == group.Split('/')[0]).Nodes.Cast<TreeNodeAdv>().Single(n => n.Text == group.Split('/')[1]);
						tree.SelectedNode = node();
						// The parent node's first menu item adds a rule ("Add Event Filter" or
						// "Add Block Trigger").
						done += Menu(control, "GetContextMenuForTraceItemParentNode", node().Tag, 0) + ", ";
						tree.SelectedNode = node().Nodes[0];
						Input.Raise(tree, "Click", EventArgs.Empty);
						((TraceItem)Find.Field<PropertyGrid>(control, "propertyGrid").SelectedObject).FullName = "Rule1";
						// Counts all configured filters plus triggers. Each round adds one and
						// removes it again, so the count is 1 here.
						done += CVTracer.Configuration.Filters.Values.Sum(l => l.Count) + CVTracer.Configuration.Triggers.Values.Sum(l => l.Count) + ", ";
						// The rule node's second menu item removes it.
						done += Menu(control, "GetContextMenuForTraceItemNode", node().Nodes[0].Tag, 1) + ", ";
					}
					Find.Form<UserPrefDialog>().Close();
					// After both removals no group under the second and third top nodes has any
					// rule left, so the sum is 0.
					return done + tree.Nodes[1].Nodes.Cast<TreeNodeAdv>().Concat(tree.Nodes[2].Nodes.Cast<TreeNodeAdv>()).Sum(n => n.Nodes.Count);
				});
				Assert.Equal("Add Event Filter, 1, Remove Rule1, Add Block Trigger, 1, Remove Rule1, 0", tracing);
			}
		}

		/// <summary>Builds the tracing tree's context menu for the selected node and clicks the item at the index; returns its text.</summary>
		private static string Menu(TracingConfigControl control, string builder, object tag, int index)
		{
			// The menu builders are non-public instance methods taking the node's tag, so they are
			// called through reflection.
			ContextMenu menu = (ContextMenu)typeof(TracingConfigControl).GetMethod(builder, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new[] { tag });
			// PerformClick runs the item's handler synchronously, so its effect shows in the steps
			// that follow.
			menu.MenuItems[index].PerformClick();
			return menu.MenuItems[index].Text;
		}

		[Fact]
		public void ClearTablesOnSearchLeavesOnlyTheFoundRecordsUnlessChangesArePending()
		{
			using (var session = Session.Start())
			{
				int[] counts = session.Desktop.Ui(a =>
				{
					Drive.OpenFromCatalog("Main/People");
					DataTable persons = PrivaLiaAppClient.AppClientDataController.FormsDS.Tables["Person"];
					// Turns on clearing tables on search, then leaves an edit pending on the first
					// person.
					PrivaLiaAppClient.UserPrefsController.ClearTablesOnSearchAction.Invoke();
					persons.Rows[0]["Notes"] = "Pending";
					// With changes pending, the search keeps the loaded rows (3). After
					// RejectChanges the same search clears the table and leaves only the 2 found
					// adults.
					PrivaLiaAppClient.AppClientDataController.InvokeSearch("Adults", null, true, false, false);
					int kept = persons.Rows.Count;
					persons.RejectChanges();
					PrivaLiaAppClient.AppClientDataController.InvokeSearch("Adults", null, true, false, false);
					return new[] { kept, persons.Rows.Count };
				});
				Assert.Equal(new[] { 3, 2 }, counts);
			}
		}

		[Fact]
		public void ChangePasswordRefusesEachBadEntryThenTheServerChangesIt()
		{
			using (var session = Session.Start())
			{
				Desktop d = session.Desktop;
				d.Ui(a => Later(PrivaLiaAppClient.UserPrefsController.ChangePasswordAction.Invoke));
				d.WaitFor(a => Find.Form<ChangePasswordDlg>() != null);
				// The entries are old, new and confirm, tried in order on the same open dialog.
				// The expected answers below match them by position.
				string[][] tries =
				{
					new[] { "", "", "" }, new[] { "wrong", "N3wPassword", "N3wPassword" }, new[] { "Demo2026!", "N3wPassword", "N3wPass" },
					new[] { "Demo2026!", "Demo2026!", "Demo2026!" }, new[] { "Demo2026!", "n3wpassword", "n3wpassword" },
					new[] { "Demo2026!", "N3wPassword", "N3wPassword" }
				};
				string[] answers = tries.Select(t => d.Ui(a =>
				{
					string[] entry = (string[])a;
					ChangePasswordDlg dialog = Find.Form<ChangePasswordDlg>();
					Find.Field<TextBox>(dialog, "oldPasswordEdit").Text = entry[0];
					Find.Field<TextBox>(dialog, "newPasswordEdit").Text = entry[1];
					Find.Field<TextBox>(dialog, "confirmNewPasswordEdit").Text = entry[2];
					Find.Field<HorizontalDlgControlPanel>(dialog, "dlgControlPanel").OKButton.PerformClick();
					Label error = Find.Field<Label>(dialog, "passwordErrorLbl");
					// Gives the first line of the error label, or the dialog result ("OK") once an
					// entry is accepted.
					return error.Visible ? error.Text.Split('\n')[0].Trim() : dialog.DialogResult.ToString();
				}, t)).ToArray();
				Assert.Equal(new[]
				{
					"You cannot leave a blank password.", "The old password you entered is incorrect.", "The entered New Passwords do not match.",
					"The new password should not match the old password.", "The new password must be a minimum of 8 characters with at least one", "OK"
				}, answers);
				// The server stores the password as a hash, so the user file must contain
				// AccountManager.HashPW of the new password.
				Assert.Contains(AccountManager.HashPW("demo", "N3wPassword"), File.ReadAllText(Path.Combine(session.Server.StoreFolder, "Users", "demo.xml")));
			}
		}

		[Fact]
		public void ServerTasksListsTheTasksTheUserMayViewAndReopensAtTheLastOneShown()
		{
			using (var session = Session.Start())
			{
				string shown = session.Desktop.Ui(a =>
				{
					ServerTasksAction action = PrivaLiaAppClient.AppClientMainFormController.ServerTasksAction;
					// Invoke opens the task dialog without blocking here. The first task is
					// selected, then the dialog is closed and opened again.
					action.Invoke();
					ServerTaskDlg dialog = Find.Form<ServerTaskDlg>();
					Find.Field<ListBox>(dialog, "taskList").SelectedIndex = 0;
					TaskInfoSpec task = (TaskInfoSpec)Find.Field<PropertyGrid>(dialog, "taskDetails").SelectedObject;
					dialog.Close();
					action.Invoke();
					// CurrentTaskIndex 0 after reopening shows the dialog remembers the last task
					// shown; Visible true shows this user may view tasks.
					return task + ": " + task.Description + " " + Find.Form<ServerTaskDlg>().CurrentTaskIndex + " " + action.Visible;
				});
				Assert.Equal("DailyReminders: Sends the reminder messages of the day. 0 True", shown);
			}
		}

		[Fact]
		public void SystemConfigOpensTheAdministrationBinderForceUpdateFetchesTheApplicationAndClearCacheEmptiesTheCaches()
		{
			using (var session = Session.Start())
			{
				Desktop d = session.Desktop;
				d.Ui(a => PrivaLiaAppClient.AppClientBinderController.OpenSysConfigBinderAction.Invoke());
				// Waits until the system config action has switched to the administration binder.
				d.WaitFor(a => PrivaLiaAppClient.AppClientBinderController.CurrentBinder.Name == "User Administration");

				string dll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrivaLia.Application.dll");
				// Back-dates the local assembly so the forced update must replace it with the
				// server's copy. The times are compared to the second with the "s" format.
				File.SetLastWriteTimeUtc(dll, new DateTime(2001, 1, 1));
				d.Ui(a => PrivaLiaAppClient.AppClientSystemSettingsController.ForceUpdateDllsAction.Invoke());
				Assert.Equal(File.GetLastWriteTimeUtc(Path.Combine(AppServerProcess.SampleDataFolder, "PrivaLia.Application.dll")).ToString("s"), File.GetLastWriteTimeUtc(dll).ToString("s"));
				Assert.Contains("Main/People", d.Ui(a => Catalog.Paths()));

				// The cache folder comes from the private cachePath field of the engine's cache.
				string cache = d.Ui(a => Find.Field<string>(CVEngine.Instance.Cache, "cachePath"));
				// The first pass answers Cancel, and Schema.bin must still exist on the second
				// pass. The second pass answers OK.
				foreach (DialogResult answer in new[] { DialogResult.Cancel, DialogResult.OK })
				{
					Assert.True(File.Exists(Path.Combine(cache, "Schema.bin")));
					d.Ui(a => Later(PrivaLiaAppClient.AppClientSystemSettingsController.ClearAllCacheItemsAction.Invoke));
					d.WaitFor(a => Drive.CloseMessageBox((DialogResult)a) != null, answer);
				}
				// The cache files are deleted after the confirmation closes, so this polls for
				// Schema.bin to disappear.
				d.WaitFor(a => !File.Exists((string)a), Path.Combine(cache, "Schema.bin"));
				Assert.Equal(0, d.Ui(a => PrivaLiaAppClient.AppClientDataController.FormsDS.Tables["Person"].Rows.Count));
			}
		}

		[Fact]
		public void TheUpdateTimerShowsTheServersMessagesInAnAlertAndOffersTheNewerApplication()
		{
			using (var session = Session.Start())
			{
				Desktop d = session.Desktop;
				string serverDll = Path.Combine(AppServerProcess.SampleDataFolder, "PrivaLia.Application.dll");
				// Dating the server's assembly now makes it newer than the local one, so the timer
				// has an update to offer.
				File.SetLastWriteTimeUtc(serverDll, DateTime.UtcNow);
				d.Ui(a => Tick());
				d.WaitFor(a => Find.Form<MultiLineMessageBox>() != null);
				// A message to this user is added to the server's Messages.xml between two ticks.
				// The second tick must add it to the alert already open, after the welcome text.
				string messages = Path.Combine(session.Server.StoreFolder, "Messages.xml");
				XDocument store = XDocument.Load(messages);
				store.Root.Add(new XElement("Message", new XAttribute("to", "demo"), "The server stops at six."));
				store.Save(messages);
				d.Ui(a => Tick());
				d.WaitFor(a => Find.Field<TextBox>(Find.Form<MultiLineMessageBox>(), "messageText").Text.EndsWith("six."));
				Assert.StartsWith("Welcome to the PrivaLia demo environment.", d.Ui(a => Find.Field<TextBox>(Find.Form<MultiLineMessageBox>(), "messageText").Text));

				string dll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrivaLia.Application.dll");
				// The timer only offers the update; the local assembly stays unchanged until the
				// action is invoked.
				Assert.NotEqual(File.GetLastWriteTimeUtc(serverDll).ToString("s"), File.GetLastWriteTimeUtc(dll).ToString("s"));
				Assert.Equal("True False", d.Ui(a =>
				{
					BaseAction update = PrivaLiaAppClient.AppClientSystemSettingsController.UpdateDllsAction;
					// DetermineState refreshes Enabled. It is true while a newer assembly waits
					// and false after Invoke has copied it.
					update.DetermineState();
					string offered = update.Enabled.ToString();
					update.Invoke();
					update.DetermineState();
					return offered + " " + update.Enabled;
				}));
				Assert.Equal(File.GetLastWriteTimeUtc(serverDll).ToString("s"), File.GetLastWriteTimeUtc(dll).ToString("s"));
				Assert.Contains("Main/People", d.Ui(a => Catalog.Paths()));
			}
		}

		[Fact]
		public void DashboardManagerAndActivityCommentsShowTheirWindows()
		{
			using (var session = Session.Start())
			{
				Desktop d = session.Desktop;
				// Later keeps the modal dashboard manager window from blocking this Ui call.
				d.Ui(a => Later(Find.Field<ToolStripMenuItem>(Find.Form<MainForm>(), "dashboardManagerItem").PerformClick));
				d.WaitFor(a => Find.Form<DashboardManagerWindow>() != null);
				d.Ui(a => Find.Form<DashboardManagerWindow>().CancelButton.PerformClick());
				// GetComments shows a modal dialog, so it is queued. Its return value is kept in
				// the static comments field for the poll below.
				d.Ui(a => Later(() => comments = PrivaLiaAppClient.AppClientActivityController.GetComments(
					new Activity { Comments = "Called the client.", OutcomeDescription = "Open" }, "Closed")));
				d.WaitFor(a => Find.Form<InputCommentDialog>() != null);
				string shown = d.Ui(a =>
				{
					InputCommentDialog dialog = Find.Form<InputCommentDialog>();
					// The first two controls show the old and new outcome. The dialog's initial
					// comments are the existing ones plus a line with a sortable timestamp, as the
					// pattern below requires.
					string text = string.Join("|", dialog.Controls.Cast<Control>().Take(2).Select(c => c.Text)) + "|" + dialog.Comments;
					dialog.Comments += "Closed after the call.";
					All<Button>(dialog).First(b => b.Text == "OK").PerformClick();
					return text;
				});
				Assert.Matches(@"^Old outcome: Open\|New outcome: Closed\|Called the client\.\r?\n\d{4}-\d\d-\d\dT\d\d:\d\d:\d\d\r?\n$", shown);
				d.WaitFor(a => comments != null);
				// The returned comments carry the text the test appended in the dialog.
				Assert.EndsWith("Closed after the call.", d.Ui(a => comments));
			}
		}

		/// <summary>Lets the update manager's three-minute timer fire now.</summary>
		private static void Tick()
		{
			// A due time of 0 fires the callback immediately, and the period stays 180000 ms.
			Find.Field<System.Threading.Timer>(PrivaLiaAppClient.AppUpdateManager, "checkForUpdatesTimer").Change(0, 180000);
		}

		/// <summary>Runs the action on the UI thread after the current call returns, so that a dialog it shows does not block.</summary>
		internal static void Later(MethodInvoker action)
		{
			// Queues the action on the main form's UI thread and returns at once.
			Find.Form<MainForm>().BeginInvoke(action);
		}
	}
}
