/*
 * Checks the main window's menus, toolbar, panels, status bar and keys against a live session.
 * Private helpers find main-menu items and toolbar buttons by their text, list an opened menu's
 * shown items, and read the connection state from the status bar's icon and popup. Two tests exit
 * and restart the desktop against the same server port to check that the layout and the window
 * size last. One test edits the server's files so that the repository and a task number are on.
 * The static Progress list collects status texts from a handler added in one test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PrivaLia.AppClient.Tests.Support;
using PrivaLia.AppUIWinForm;
using Xunit;

namespace PrivaLia.AppClient.Tests
{
	public class MainWindowTests
	{
		[Fact]
		public void MenusAndToolbarFollowTheirActionsAndMenusBuildTheirOwnItemsWhileOpen()
		{
			using (var session = Session.Start())
			{
				Desktop desktop = session.Desktop;
				// The toolbar shows its actions' state without the mouse passing over it.
				desktop.WaitFor(a => Button("Update Application").Enabled + " " + Button("Print").Enabled + " " + ((ToolStripButton)Button("Help Panel")).Checked == "False False True", timeoutMs: 5000);
				Assert.Contains("Navigation", desktop.Ui(a => Open("View")));
				desktop.Ui(a =>
				{
					Close("View");
					// The toolbar button hides the catalog, and the View menu then lists
					// Application Catalog.
					Button("Application Catalog").PerformClick();
				});
				Assert.False(desktop.Ui(a => Find.Form<MainForm>().IsAppCatalogVisible));
				Assert.Contains("Application Catalog", desktop.Ui(a => Open("View")));
				desktop.Ui(a =>
				{
					Close("View");
					Button("Application Catalog").PerformClick();
					// The toolbar button brings the catalog back, the Navigation item shows the
					// navigation panel, and Help Panel switches the help panel off from its start
					// state.
					Item("View", "Navigation").PerformClick();
					Button("Help Panel").PerformClick();
				});
				Assert.True(desktop.Ui(a => Find.Form<MainForm>().IsAppCatalogVisible && Find.Form<MainForm>().IsNavPanelVisible));
				Assert.False(desktop.Ui(a => Find.Form<MainForm>().IsHelpPanelVisible));
				Assert.Contains("New Person", desktop.Ui(a => Array.ConvertAll(Toolbar(), b => b.Text)));

				desktop.Ui(a =>
				{
					Input.Click("Main/People");
					SheetBase sheet = Find.Form<MainForm>().GetActiveSheet();
					// The fourth control on the active sheet is taken as the age field and
					// selected, and Print is enabled after that.
					Control age = sheet.Controls[3];
					age.Select();
				});
				desktop.WaitFor(a => Button("Print").Enabled);
				// Open appends " (checked)" to checked items, so the open People window shows as
				// checked.
				Assert.Contains("People (checked)", desktop.Ui(a => Open("Window")));
				Assert.Equal(new[] { "Bookmark", "Add To Favorites", "Field Search", "New Criteria", "Adults" }, desktop.Ui(a => Open("Navigation")));
				Assert.Contains("Add Records/Add Record", desktop.Ui(a => Open("Data")));
				desktop.Ui(a =>
				{
					Close("Window");
					Close("Navigation");
					Close("Data");
				});
				// Once closed, the Window and Navigation menus drop their built items, so Item
				// finds nothing, and reopening Data lists its sub-item exactly once.
				Assert.True(desktop.Ui(a => Item("Window", "People") == null && Item("Navigation", "Field Search") == null));
				Assert.Single(desktop.Ui(a => Open("Data")), "Add Records/Add Record");

				// The application's button runs its expression from the expressions assembly fetched at start.
				desktop.Ui(a => Button("New Person").PerformClick());
				// The button's expression sets Person.Name, which is read back through the data
				// view context.
				Assert.Equal("New person", desktop.Ui(a => PrivaLiaAppClient.AppClientDataController.GetDataViewContext().DBGetStr("Person", "Name")));
			}
		}

		[Fact]
		public void PanelsToggleMaximizeShowDockingHelpAndTheLayoutAndWindowSizeSurviveARestart()
		{
			using (var session = Session.Start())
			{
				Desktop desktop = session.Desktop;
				desktop.Ui(a =>
				{
					// Help Panel switches the help panel off, and Diagnostics switches the
					// diagnostics panel on.
					Item("View", "Help Panel").PerformClick();
					Item("View", "Diagnostics").PerformClick();
				});
				Assert.Equal(new[] { false, true }, desktop.Ui(a => new[] { Find.Form<MainForm>().IsHelpPanelVisible, Find.Form<MainForm>().DiagnosticsPanel.Visible }));
				// Maximize Workspace sets the catalog to auto-hide, and a second click clears it.
				desktop.Ui(a => Item("Window", "Maximize Workspace").PerformClick());
				Assert.True(desktop.Ui(a => Docking().GetAutoHideMode(Find.Form<MainForm>().AppTreeView)));
				desktop.Ui(a => Item("Window", "Maximize Workspace").PerformClick());
				Assert.False(desktop.Ui(a => Docking().GetAutoHideMode(Find.Form<MainForm>().AppTreeView)));

				// Dragging the catalog by its caption shows the docking help until it is dropped.
				bool[] helpShown = desktop.Ui(a =>
				{
					Control caption = Find.Form<MainForm>().AppTreeView.Parent;
					// MouseDown followed by MouseMove on the caption starts a drag, and the
					// docking help is sampled during the drag and again after MouseUp.
					Input.Raise(caption, "MouseDown", new MouseEventArgs(MouseButtons.Left, 1, 40, 10, 0));
					Input.Raise(caption, "MouseMove", new MouseEventArgs(MouseButtons.Left, 0, 60, 30, 0));
					bool shown = Find.Field<UI.DockingManagerHelp>(Find.Form<MainForm>(), "dockingHelp").IsShowing();
					Input.Raise(caption, "MouseUp", new MouseEventArgs(MouseButtons.Left, 1, 40, 10, 0));
					return new[] { shown, Find.Field<UI.DockingManagerHelp>(Find.Form<MainForm>(), "dockingHelp").IsShowing() };
				});
				Assert.Equal(new[] { true, false }, helpShown);

				desktop.Ui(a =>
				{
					// Auto-hide and a 900 by 700 size are set just before exit, so the restarted
					// desktop must show both, along with the help panel still hidden.
					Docking().SetAutoHideMode(Find.Form<MainForm>().AppTreeView, true);
					Find.Form<MainForm>().Size = new System.Drawing.Size(900, 700);
					PrivaLiaAppClient.AppClientMainFormController.ExitAction.Invoke();
				});
				desktop.WaitForExit();
				// The same variable now holds the restarted desktop, which this using disposes;
				// the first desktop has already exited.
				using (desktop = Desktop.Start("/host:127.0.0.1", "/port:" + session.Server.Port))
				{
					Session.LogIn(desktop, "demo", "Demo2026!");
					desktop.WaitFor(a => Find.Form<MainForm>() != null && Find.Form<MainForm>().Visible, timeoutMs: 60000);
					Assert.Equal(new System.Drawing.Size(900, 700), desktop.Ui(a => Find.Form<MainForm>().Size));
					// The help panel stays hidden, as set earlier through the View menu, and the
					// catalog stays in auto-hide.
					Assert.Equal(new[] { false, true }, desktop.Ui(a => new[] { Find.Form<MainForm>().IsHelpPanelVisible,
						Docking().GetAutoHideMode(Find.Form<MainForm>().AppTreeView) }));
				}
			}
		}

		[Fact]
		public void StatusBarIconAndConnectionPopupFollowTheServerLeavingAndComingBackAndGoingOffline()
		{
			using (var session = Session.Start())
			{
				Desktop desktop = session.Desktop;
				Assert.Equal("connected, Connected", desktop.Ui(a => Connection()));
				desktop.Ui(a =>
				{
					// The handler adds every status label text to the static Progress list, so the
					// texts shown while People opens can be checked in order.
					Find.Field<Label>(Find.Form<MainForm>().StatusBar, "statusLabel").TextChanged += (sender, e) => Progress.Add(((Label)sender).Text);
					Input.Click("Main/People");
				});
				// The last two texts must show the label reading Filling Page and then being
				// cleared.
				Assert.Equal(new[] { "Filling Page", string.Empty }, desktop.Ui(a => Progress.GetRange(Progress.Count - 2, 2).ToArray()));
				Assert.Equal("Database Connection State - Right click for menu", desktop.Ui(a =>
					Find.Field<ToolTip>(Find.Form<MainForm>().StatusBar, "toolTip").GetToolTip(Find.Field<PictureBox>(Find.Form<MainForm>().StatusBar, "connectionPicBox"))));

				// Disposing the session's server stops it, and the desktop must notice this on its
				// own and show the disconnected icon and popup.
				session.Server.Dispose();
				desktop.WaitFor(a => Connection() == "disconnected, Disconnected");
				// A new server on the same port must be enough for the desktop to reconnect by
				// itself.
				using (CustomServer.Start(session.Server.Port))
				{
					desktop.WaitFor(a => Connection() == "connected, Connected");

					// "Don't show again", then Tools > Connected goes offline and back without a popup.
					desktop.Ui(a =>
					{
						UI.AppClientNotification popup = Find.Field<UI.AppClientNotification>(Find.Form<MainForm>(), "connectionNotification");
						Input.Raise(Find.Field<CheckBox>(popup, "toggleDisplayCheck"), "Click", EventArgs.Empty);
						popup.HideSplash();
						// Tools > Connected takes the desktop offline, and with the popup
						// dismissed, Connection reports only the icon.
						Item("Tools", "Connected").PerformClick();
					});
					Assert.Equal("disconnected", desktop.Ui(a => Connection()));
					Assert.False(desktop.Ui(a => PrivaLiaAppClient.UISettings.ShowConnectedStateIndicator));

					// Offline stays offline whatever asks for the server, here Help > Test Connection Performance.
					desktop.Ui(a => ToolsTests.Later(Find.Field<ToolStripMenuItem>(Find.Form<MainForm>(), "privaLiaTestConnectionPerformance").PerformClick));
					desktop.WaitFor(a => Find.Form<UI.TestConnectionPerformance>() != null && Find.Field<Button>(Find.Form<UI.TestConnectionPerformance>(), "buttonTest").Enabled);
					// While offline, the first timing label reads Fail and the state stays
					// disconnected.
					Assert.Equal("Fail disconnected", desktop.Ui(a => Find.Field<Label>(Find.Form<UI.TestConnectionPerformance>(), "labelTimeSpanTestOne").Text + " " + Connection()));
					desktop.Ui(a => Find.Form<UI.TestConnectionPerformance>().Close());
					// The second click on Connected brings the desktop back online.
					desktop.Ui(a => Item("Tools", "Connected").PerformClick());
					Assert.Equal("connected", desktop.Ui(a => Connection()));
				}
			}
		}

		[Fact]
		public void WithTheRepositoryTheTaskPanelIsDockedAndTheTaskChosenThereIsKept()
		{
			int port = CustomServer.FreePort();
			// The two edits turn the server's repository on and give demo one task number.
			using (AppServerProcess server = CustomServer.Start(port, "Server.xml", "repositoryEnabled=\"false\"", "repositoryEnabled=\"true\"",
				"Users/demo.xml", "<taskNumbers />", "<taskNumbers><item>T-7</item></taskNumbers>"))
			using (Desktop desktop = CustomServer.StartDesktop(port))
			{
				Assert.True(desktop.Ui(a =>
				{
					TaskNotesPanel panel = Find.Field<TaskNotesPanel>(Find.Form<MainForm>(), "taskNotesPanel");
					ComboBox tasks = Find.Field<ComboBox>(panel, "taskBox");
					// Selecting the first task and raising SelectionChangeCommitted, as a user's
					// pick would, makes it the current task.
					tasks.SelectedIndex = 0;
					Input.Raise(tasks, "SelectionChangeCommitted", EventArgs.Empty);
					return panel.Visible && panel.Parent.Dock == DockStyle.Left;
				}));
				// The panel shows the task picked, and no box that nothing fills.
				Assert.Equal(new[] { "T-7" }, desktop.Ui(a => Array.ConvertAll(Find.Field<TaskNotesPanel>(Find.Form<MainForm>(), "taskNotesPanel").Controls.Cast<Control>().ToArray(), c => c.Text)));
				desktop.Ui(a => PrivaLiaAppClient.AppClientMainFormController.ExitAction.Invoke());
				desktop.WaitForExit();
				// After exit, the chosen task must be saved in the user's file on the server as
				// currentTaskID.
				Assert.Contains("currentTaskID=\"T-7\"", System.IO.File.ReadAllText(System.IO.Path.Combine(server.StoreFolder, "Users", "demo.xml")));
			}
		}

		/// <summary>The texts the status bar's progress label showed (in the desktop's domain).</summary>
		private static readonly List<string> Progress = new List<string>();

		/// <summary>The status bar's connection icon, then the connection popup's text while it shows.</summary>
		private static string Connection()
		{
			UI.StatusBarCV statusBar = Find.Form<MainForm>().StatusBar;
			UI.AppClientNotification popup = Find.Field<UI.AppClientNotification>(Find.Form<MainForm>(), "connectionNotification");
			// The icon is compared with the connectIcon bitmap by reference, so the state reads
			// connected only while that exact bitmap is shown, and the popup's text is added only
			// while the popup shows.
			bool connected = Find.Field<PictureBox>(statusBar, "connectionPicBox").Image == Find.Field<System.Drawing.Bitmap>(statusBar, "connectIcon");
			return (connected ? "connected" : "disconnected") + (popup.IsShowing() ? ", " + popup.NotificationText : string.Empty);
		}

		[Fact]
		public void KeysCopyTheContextPinTheHelpPanelAndLockTheHelpPanels()
		{
			using (var session = Session.Start())
			{
				Desktop desktop = session.Desktop;
				desktop.Ui(a =>
				{
					Input.Click("Main/People");
					Docking().SetAutoHideMode(Find.Form<MainForm>().HelpPanel, true);
					// The dashboard is refused (no right): People stays the current binder.
					Item("View", "Dashboard").PerformClick();
					// Alt+Shift+C copies the current context to the clipboard, and that text names
					// the current binder.
					Input.Press(Keys.Alt | Keys.Shift | Keys.C);
				});
				Assert.Contains("Current Binder: People", desktop.Ui(a => Clipboard.GetText()));
				// F1 takes the help panel out of auto-hide.
				desktop.Ui(a => Input.Press(Keys.F1));
				Assert.False(desktop.Ui(a => Docking().GetAutoHideMode(Find.Form<MainForm>().HelpPanel)));
				// Shift+F1 sets the form's private helpPanelLocked flag.
				desktop.Ui(a => Input.Press(Keys.Shift | Keys.F1));
				Assert.True(desktop.Ui(a => Find.Field<bool>(Find.Form<MainForm>(), "helpPanelLocked")));
			}
		}

		private static Syncfusion.Windows.Forms.Tools.DockingManager Docking()
		{
			return Find.Field<Syncfusion.Windows.Forms.Tools.DockingManager>(Find.Form<MainForm>(), "dockingManager");
		}

		/// <summary>Opens the main menu's drop-down and lists its shown items, "Parent/Child" for sub-items.</summary>
		private static string[] Open(string menu)
		{
			ToolStripMenuItem parent = Item(menu, null);
			parent.ShowDropDown();
			List<string> texts = new List<string>();
			foreach (ToolStripItem item in parent.DropDownItems)
			{
				// Items that are not available and items with empty text, such as separators, are
				// skipped.
				if (item.Available && item.Text.Length > 0)
				{
					// The cast expects every shown item with text to be a ToolStripMenuItem, and
					// its sub-items follow as Parent/Child without a checked mark or an
					// availability check.
					texts.Add(item.Text + (((ToolStripMenuItem)item).Checked ? " (checked)" : string.Empty));
					foreach (ToolStripItem child in ((ToolStripMenuItem)item).DropDownItems)
					{
						texts.Add(item.Text + "/" + child.Text);
					}
				}
			}
			return texts.ToArray();
		}

		private static void Close(string menu)
		{
			Item(menu, null).HideDropDown();
		}

		/// <summary>The main menu's item, or (text null) the menu itself.</summary>
		private static ToolStripMenuItem Item(string menu, string text)
		{
			// The foreach casts each top-level item to ToolStripMenuItem, the first item whose
			// text matches wins, and null is returned when none does.
			foreach (ToolStripMenuItem parent in Find.Form<MainForm>().MainMenuStrip.Items)
			{
				if (parent.Text == menu)
				{
					// Array.Find returns null when no sub-item has the text.
					return text == null ? parent : (ToolStripMenuItem)Array.Find(Items(parent.DropDownItems), item => item.Text == text);
				}
			}
			return null;
		}

		private static ToolStripItem[] Toolbar()
		{
			return Items(Find.Field<ToolStrip>(Find.Form<MainForm>(), "mainFormToolStrip").Items);
		}

		private static ToolStripItem Button(string text)
		{
			return Array.Find(Toolbar(), item => item.Text == text);
		}

		/// <summary>
		/// Copies the collection into an array so that Array.Find and Array.ConvertAll can be used
		/// on it.
		/// </summary>
		private static ToolStripItem[] Items(ToolStripItemCollection collection)
		{
			ToolStripItem[] items = new ToolStripItem[collection.Count];
			collection.CopyTo(items, 0);
			return items;
		}
	}
}
