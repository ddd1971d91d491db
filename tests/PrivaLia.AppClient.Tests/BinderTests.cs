/*
 * Drives the running client end to end through its binder features. Each test starts a session,
 * runs UI work through desktop.Ui, polls with desktop.WaitFor, and checks forms, menus, print
 * previews and the server's stored user file. The private helpers do two jobs: some turn window
 * state into strings compared with exact texts (Shown, WindowMenu, NotWhole, Dark), others act as
 * a user would (OpenInNewWindow, Bookmark, SheetMenu). Actions that open a window or a modal
 * dialog are queued with BeginInvoke and then waited for, so the Ui call returns before they run.
 * Two tests start a second client against the same server to check what the stored state brings
 * back.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PrivaLia.AppClient.Tests.Support;
using PrivaLia.AppClient.UI;
using PrivaLia.AppUIWinForm;
using PrivaLia.WinFormCore;
using Xunit;

namespace PrivaLia.AppClient.Tests
{
	public class BinderTests
	{
		/// <summary>Holds the modifier keys (Keys.None releases them) in the keyboard state Mono reads from X.</summary>
		private static void Hold(Keys keys)
		{
			// Reaches through private fields of Mono's System.Windows.Forms by name
			// (XplatUI.driver, its Keyboard, key_state_table), so these names must match the Mono
			// build in use.
			object driver = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI").GetField("driver", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			object keyboard = driver.GetType().GetField("Keyboard", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			byte[] state = (byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(keyboard);
			// Only Shift and Control are written; 0x80 marks a key as down and 0 as up, so
			// Keys.None clears both and any other modifier bits in keys are ignored.
			state[(int)Keys.ShiftKey] = (byte)((keys & Keys.Shift) != 0 ? 0x80 : 0);
			state[(int)Keys.ControlKey] = (byte)((keys & Keys.Control) != 0 ? 0x80 : 0);
		}

		/// <summary>Selects the catalog node and opens it in a new window from the catalog menu, the keys held.</summary>
		private static void OpenInNewWindow(string path, Keys keys)
		{
			// Selecting the node and then calling SetCurrentApplicationItem makes it the item the
			// catalog action works on, as a click would.
			Find.Form<MainForm>().AppTreeView.SelectedNode = Input.Node(path);
			Find.Form<MainForm>().AppTreeView.SetCurrentApplicationItem();
			Hold(keys);
			// The action is queued rather than called, so this Ui call returns first; a modal
			// window the action opens then cannot block it.
			Find.Form<MainForm>().BeginInvoke(new Action(() => PrivaLiaAppClient.AppClientBinderController.OpenBinderNewWindowAction.Invoke()));
			// Queued after the action, so the keys stay held while the action runs. A modal
			// window's loop still runs queued calls, so the release happens even then.
			Find.Form<MainForm>().BeginInvoke(new Action(() => Hold(Keys.None)));
		}

		/// <summary>"Binder: tabs / value of the named bound field" of the form's binder windows.</summary>
		private static string Shown(Form form, string field)
		{
			// One entry per binder panel, joined by ";". Each entry is the panel's title, its tab
			// texts joined by ",", then " / " and the named text box's text, for example "People:
			// Person,Common,... / Ann Muster". With no such box the null text concatenates as
			// empty, so the entry ends in " / ". With no binders the result is "".
			return string.Join(";", form.MdiChildren.OfType<BinderPanel>().Select(p => p.Text + ": " +
				string.Join(",", p.TabControl.TabPages.Cast<TabPage>().Select(t => t.Text)) + " / " +
				Drive.Control<TextBox>(p, t => t.Name == field)?.Text));
		}

		/// <summary>True when a binder window shows Ann's record.</summary>
		private static bool WindowShowsAnn(object unused)
		{
			// The parameter only fits the predicate shape desktop.WaitFor takes. EndsWith checks
			// only the last panel in the joined string.
			return Find.Form<AppClientBinderForm>() != null && Shown(Find.Form<AppClientBinderForm>(), "PersonName").EndsWith("Ann Muster");
		}

		/// <summary>Opens the Window menu, clicks the item of that text (when given) and returns the items' texts.</summary>
		private static string[] WindowMenu(string click)
		{
			ToolStripMenuItem menu = Find.Field<ToolStripMenuItem>(Find.Form<MainForm>(), "windowParentBarItem");
			// The items are read while the drop-down is open, as the user sees them. They are
			// captured before the click, so the texts returned are those from before the click.
			menu.ShowDropDown();
			ToolStripItem[] items = menu.DropDownItems.Cast<ToolStripItem>().ToArray();
			// With click null, or with text that matches no item, nothing is clicked.
			items.FirstOrDefault(i => i.Text == click)?.PerformClick();
			menu.HideDropDown();
			return items.Select(i => i.Text).ToArray();
		}

		/// <summary>The names of the binder window's sheets that do not show all their controls (a grid all its columns).</summary>
		private static string[] NotWhole(BinderPanel panel)
		{
			// Every tab page is cast to SheetTabPage, so a page of another type throws. Only the
			// right and bottom edges are compared with the client size.
			// DisplayedColumnCount(false) counts only fully shown columns, so a grid with a partly
			// cut last column counts as not whole.
			return panel.TabControl.TabPages.Cast<SheetTabPage>().Select(p => p.Sheet).Where(s =>
				s.Controls.Cast<Control>().Any(c => c.Right > s.ClientSize.Width || c.Bottom > s.ClientSize.Height ||
					(c is DataGridView && ((DataGridView)c).DisplayedColumnCount(false) < ((DataGridView)c).ColumnCount))).Select(s => s.Name).ToArray();
		}

		/// <summary>The number of dark pixels in the area of the image (every second pixel counted).</summary>
		private static int Dark(System.Drawing.Bitmap image, System.Drawing.Rectangle area)
		{
			int dark = 0;
			// Steps of 2 on both axes sample a quarter of the area, for example 25 pixels of a 10
			// by 10 area. Counts are therefore only comparable between areas of the same size.
			for (int x = area.Left; x < area.Right; x += 2)
				for (int y = area.Top; y < area.Bottom; y += 2)
					dark += image.GetPixel(x, y).GetBrightness() < 0.5 ? 1 : 0;
			return dark;
		}

		/// <summary>Right-clicks the active sheet and returns the sheet menu shown.</summary>
		internal static ContextMenuStrip SheetMenu()
		{
			SheetBase sheet = PrivaLiaAppClient.GetActiveSheet();
			// A right-button MouseUp at (5, 5) is raised on the active sheet to bring up its menu;
			// the strip is then read from the private field menuStrip of sheet.SheetMenu.
			Input.Raise(sheet, "MouseUp", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
			return Find.Field<ContextMenuStrip>(sheet.SheetMenu, "menuStrip");
		}

		[Fact]
		public void OpeningABinderShowsItsSheetsWithTheServersRowsTheTitleAndTheSheetMenuWhoseCloseClosesIt()
		{
			using (var session = Session.Start())
			{
				var desktop = session.Desktop;
				desktop.Ui(a => Drive.OpenFromCatalog("Main/People"));
				Assert.StartsWith("People: Person,Common,", desktop.Ui(a => Shown(Find.Form<MainForm>(), "PersonName")));
				Assert.EndsWith(" / Ann Muster", desktop.Ui(a => Shown(Find.Form<MainForm>(), "PersonName")));

				// Every sheet, the report's too, is as large as its controls need.
				desktop.Ui(a => Find.Form<MainForm>().MdiChildren.OfType<BinderPanel>().First().TabControl.SelectedIndex = 2);
				Assert.Empty(desktop.Ui(a => NotWhole(Find.Form<MainForm>().MdiChildren.OfType<BinderPanel>().First())));

				// The user clicks the Common Codes tab: its rows load, the title follows.
				desktop.Ui(a => Find.Form<MainForm>().MdiChildren.OfType<BinderPanel>().First().TabControl.SelectedIndex = 1);
				Assert.EndsWith(" / ACT", desktop.Ui(a => Shown(Find.Form<MainForm>(), "GNCommonCode")));
				Assert.StartsWith("DEMO - PrivaLia People (Common Codes)", desktop.Ui(a => Find.Form<MainForm>().Text));

				string[] menu = desktop.Ui(a =>
				{
					ContextMenuStrip strip = SheetMenu();
					strip.Items.Cast<ToolStripItem>().First(i => i.Text == "Close").PerformClick();
					strip.Close();
					// The enabled items are read after Close was clicked. Intersect keeps the
					// order of menu, so the assert below needs these four enabled and in this
					// order.
					return strip.Items.Cast<ToolStripItem>().Where(i => i.Enabled).Select(i => i.Text).ToArray();
				});
				Assert.Equal(new[] { "Bookmark", "Navigation", "Close", "Close All" }, menu.Intersect(new[] { "Bookmark", "Navigation", "Close", "Close All" }));
				// An empty string means no binder panel is left in the main window.
				Assert.Equal("", desktop.Ui(a => Shown(Find.Form<MainForm>(), "PersonName")));
				Assert.Equal(0, desktop.Ui(a => PrivaLiaAppClient.AppClientBinderController.BinderList.Count));
			}
		}

		[Fact]
		public void TheWindowMenuListsTheBindersAndShowsAHiddenOneCloseAllButCurrentAndCloseAll()
		{
			using (var session = Session.Start())
			{
				var desktop = session.Desktop;
				desktop.Ui(a => OpenInNewWindow("Main/People", Keys.None));
				// The new window is opened by a queued call, so the test waits for it instead of
				// checking at once.
				desktop.WaitFor(WindowShowsAnn);
				desktop.Ui(a => Drive.OpenFromCatalog("Main/Codes"));
				Assert.Equal("Codes: Common / ACT", desktop.Ui(a => Shown(Find.Form<MainForm>(), "GNCommonCode")));
				Assert.Contains("People", desktop.Ui(a => WindowMenu(null)));

				// Codes is current: the People window goes.
				desktop.Ui(a => PrivaLiaAppClient.AppClientBinderController.CloseAllButCurrentBinderAction.Invoke());
				// With no binder window left, the ?. yields null rather than throwing.
				Assert.Null(desktop.Ui(a => Find.Form<AppClientBinderForm>()?.Text));
				Assert.Equal(1, desktop.Ui(a => PrivaLiaAppClient.AppClientBinderController.BinderList.Count));

				desktop.Ui(a => PrivaLiaAppClient.AppClientBinderController.HideCurrentBinder());
				// A hidden binder shows no panel, yet the Window menu still lists it, and clicking
				// its item shows it again with the same record.
				Assert.Equal("", desktop.Ui(a => Shown(Find.Form<MainForm>(), "GNCommonCode")));
				Assert.Contains("Codes", desktop.Ui(a => WindowMenu("Codes")));
				Assert.Equal("Codes: Common / ACT", desktop.Ui(a => Shown(Find.Form<MainForm>(), "GNCommonCode")));

				desktop.Ui(a => PrivaLiaAppClient.AppClientBinderController.CloseAllAction.Invoke());
				Assert.Equal("", desktop.Ui(a => Shown(Find.Form<MainForm>(), "GNCommonCode")));
				Assert.DoesNotContain("Codes", desktop.Ui(a => WindowMenu(null)));

				// In single-window mode (the Options' second binder mode) a binder opened in the main window closes the others.
				desktop.Ui(a => PrivaLiaAppClient.UserPrefsController.ChangeBinderManagementModeAction.Invoke(1));
				desktop.Ui(a => OpenInNewWindow("Main/People", Keys.None));
				desktop.WaitFor(a => Find.Form<AppClientBinderForm>() != null);
				desktop.Ui(a => Drive.OpenFromCatalog("Main/Codes"));
				Assert.Null(desktop.Ui(a => Find.Form<AppClientBinderForm>()?.Text));
				Assert.Equal(new[] { "Codes" }, desktop.Ui(a => WindowMenu(null)).Intersect(new[] { "People", "Codes" }));
				// A binder opened in a new window leaves the main window's binder open.
				desktop.Ui(a => OpenInNewWindow("Main/People", Keys.None));
				desktop.WaitFor(WindowShowsAnn);
				Assert.Equal("Codes: Common / ACT", desktop.Ui(a => Shown(Find.Form<MainForm>(), "GNCommonCode")));
			}
		}

		[Fact]
		public void TheKeysHeldOpenTheBinderInANormalAnOnTopOrAModalWindowAndClosingItUnloadsTheBinder()
		{
			using (var session = Session.Start())
			{
				var desktop = session.Desktop;
				foreach (Keys keys in new[] { Keys.None, Keys.Control, Keys.Control | Keys.Shift })
				{
					// The keys go in as the callback's argument a and are cast back. None is
					// expected to give a normal window, Control an on-top window owned by the main
					// form, and Control with Shift a modal one.
					desktop.Ui(a => OpenInNewWindow("Main/People", (Keys)a), keys);
					desktop.WaitFor(WindowShowsAnn);
					Assert.Equal(keys == Keys.None ? "normal" : keys == Keys.Control ? "on top" : "modal", desktop.Ui(a =>
					{
						AppClientBinderForm form = Find.Form<AppClientBinderForm>();
						return form.Modal ? "modal" : form.StayOnTop && form.Owner == Find.Form<MainForm>() ? "on top" : "normal";
					}));
					// Each window is closed before the next round, so Find.Form finds only the new
					// one and BinderList starts at 0 again.
					desktop.Ui(a => Find.Form<AppClientBinderForm>().Close());
					desktop.WaitFor(a => Find.Form<AppClientBinderForm>() == null);
					Assert.Equal(0, desktop.Ui(a => PrivaLiaAppClient.AppClientBinderController.BinderList.Count));
				}
			}
		}

		[Fact]
		public void TheLayoutIsRestoredAtTheNextStartAndOnlyOnceDecidesTheWindow()
		{
			using (var session = Session.Start())
			{
				session.Desktop.Ui(a => OpenInNewWindow("Main/People", Keys.Control));
				session.Desktop.WaitFor(WindowShowsAnn);
				session.Desktop.Ui(a =>
				{
					// The bounds are set before Exit so that the stored layout holds them.
					Find.Form<AppClientBinderForm>().Bounds = new System.Drawing.Rectangle(150, 120, 640, 480);
					PrivaLiaAppClient.AppClientMainFormController.ExitAction.Invoke();
				});
				session.Desktop.WaitForExit();

				// A second client against the same server port; its expected "True 640x480 at
				// 150,120" is the on-top flag and the bounds set above.
				using (var desktop = Desktop.Start("/host:127.0.0.1", "/port:" + session.Server.Port))
				{
					Session.LogIn(desktop, "demo", "Demo2026!");
					// Restoring the layout at start-up can take long, so the wait is given 60000
					// ms.
					desktop.WaitFor(WindowShowsAnn, timeoutMs: 60000);
					Assert.Equal("True 640x480 at 150,120", desktop.Ui(a =>
					{
						AppClientBinderForm form = Find.Form<AppClientBinderForm>();
						return form.StayOnTop + " " + form.Width + "x" + form.Height + " at " + form.Left + "," + form.Top;
					}));

					// The restore's on-top choice is not kept for the user's next new window.
					desktop.Ui(a => Find.Form<AppClientBinderForm>().Close());
					desktop.Ui(a => OpenInNewWindow("Main/People", Keys.None));
					desktop.WaitFor(a => Find.Form<AppClientBinderForm>() != null);
					Assert.False(desktop.Ui(a => Find.Form<AppClientBinderForm>().StayOnTop));
				}
			}
		}

		[Fact]
		public void WithoutAPrinterPrintingPreviewsTheSheetOrTheBinderWithItsDataOrBlank()
		{
			using (var session = Session.Start())
			{
				var desktop = session.Desktop;
				desktop.Ui(a => Drive.OpenFromCatalog("Main/People"));
				string[] pages = desktop.Ui(a =>
				{
					var binders = PrivaLiaAppClient.AppClientBinderController;
					// All five actions run inside one Ui call. Without a printer, each is expected
					// to leave a Print Preview form, in the order invoked.
					foreach (var action in new[] { binders.PrintAction, binders.PrintAllAction, binders.PrintBlankAction, binders.PrintPreviewAction, binders.PrintPreviewBlankAction })
					{
						action.Invoke();
					}
					return System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Text.StartsWith("Print Preview - ")).Select(f =>
					{
						var image = (System.Drawing.Bitmap)f.Controls.OfType<PictureBox>().First().Image;
						// Each entry is the form's title, its control count and the dark pixels of
						// its first picture only, for example "Print Preview - People 3 n": three
						// controls, so Print All gave three pages.
						return f.Text + " " + f.Controls.Count + " " + Dark(image, new System.Drawing.Rectangle(System.Drawing.Point.Empty, image.Size));
					}).ToArray();
				});
				Assert.Equal(5, pages.Length);
				// The last space separates the dark count, so cutting there leaves the title and
				// control count for comparison.
				Assert.Equal(new[] { "Print Preview - Person 1", "Print Preview - People 3", "Print Preview - Person 1" }, pages.Take(3).Select(p => p.Substring(0, p.LastIndexOf(' '))));
				Func<string, int> dark = p => int.Parse(p.Substring(p.LastIndexOf(' ') + 1));
				// Index 0 is Print and index 2 is Print Blank; 3 and 4 are the previews. So the
				// two asserts below need printing and previewing to draw the same pixels.
				Assert.True(dark(pages[0]) > dark(pages[2]), "the blank form leaves the data out");
				Assert.Equal(dark(pages[0]), dark(pages[3]));
				Assert.Equal(dark(pages[2]), dark(pages[4]));
				// Print All prints the sheets not shown yet with their data: the codes grid with its rows, the report with its records.
				int[] unshown = desktop.Ui(a =>
				{
					// Pages 2 and 3 of Print All are the codes sheet and the report, which were
					// never shown on screen.
					var images = System.Windows.Forms.Application.OpenForms.Cast<Form>().First(f => f.Text == "Print Preview - People")
						.Controls.OfType<PictureBox>().Select(p => (System.Drawing.Bitmap)p.Image).ToArray();
					// The pages are drawn at (100, 100), unscaled: the grids' insides (without their borders) hold the rows' text.
					System.Drawing.Rectangle codes = Drive.AnyControl<AppGrid>().Bounds, report = Drive.AnyControl<DataGridView>(g => g.Parent is ReportSheet).Bounds;
					codes.Offset(100, 100);
					report.Offset(100, 100);
					// Shrinking each rectangle by 3 pixels on every side leaves the grid borders
					// out, so any dark pixel left comes from row text.
					codes.Inflate(-3, -3);
					report.Inflate(-3, -3);
					return new[] { Dark(images[1], codes), Dark(images[2], report) };
				});
				Assert.DoesNotContain(0, unshown);
				// Printing blank forms leaves the record on screen as it was.
				Assert.Equal("Ann Muster", desktop.Ui(a => Drive.AnyControl<TextBox>(t => t.Name == "PersonName").Text));

				// Queued because Print Setup opens a modal Print dialog that would block the Ui
				// call; the dialog is awaited and then closed.
				desktop.Ui(a => { Find.Form<MainForm>().BeginInvoke(new Action(() => PrivaLiaAppClient.AppClientBinderController.PrintSetupAction.Invoke())); });
				desktop.WaitFor(a => System.Windows.Forms.Application.OpenForms.Cast<Form>().Any(f => f.Modal && f.Text == "Print"));
				desktop.Ui(a => { System.Windows.Forms.Application.OpenForms.Cast<Form>().First(f => f.Modal).Close(); });
			}
		}

		/// <summary>Bookmarks the current sheet (the sheet menu's Bookmark), giving the name in the dialog.</summary>
		internal static void Bookmark(Desktop desktop, string name)
		{
			// Queued for the same reason: CreateSnapshotAction waits in the modal
			// SnapshotRenameDlg.
			desktop.Ui(a => { Find.Form<MainForm>().BeginInvoke(new Action(() => PrivaLiaAppClient.AppClientBinderController.CreateSnapshotAction.Invoke())); });
			desktop.WaitFor(a => Find.Form<SnapshotRenameDlg>() != null);
			desktop.Ui(a =>
			{
				// The name arrives as the callback's argument a, passed as the last argument of
				// desktop.Ui.
				Find.Field<TextBox>(Find.Form<SnapshotRenameDlg>(), "nameEdit").Text = (string)a;
				Find.Field<HorizontalDlgControlPanel>(Find.Form<SnapshotRenameDlg>(), "dlgControlPanel").OKButton.PerformClick();
			}, name);
			// Waiting for the dialog to go lets the bookmark finish before the caller goes on.
			desktop.WaitFor(a => Find.Form<SnapshotRenameDlg>() == null);
		}

		/// <summary>Selects the catalog node (as a click does) and invokes the action.</summary>
		private static void OnNode(string path, PrivaLia.AppUICommon.Actions.BaseAction action)
		{
			Find.Form<MainForm>().AppTreeView.SelectedNode = Input.Node(path);
			Find.Form<MainForm>().AppTreeView.SetCurrentApplicationItem();
			// Invoked at once, unlike OpenInNewWindow, so it is only used for actions that return
			// without a modal window.
			action.Invoke();
		}

		[Fact]
		public void BookmarksGetUniqueNamesAreListedOpenedClosedDeletedAloneAndMadeFavourites()
		{
			using (var session = Session.Start())
			{
				var desktop = session.Desktop;
				desktop.Ui(a => Drive.OpenFromCatalog("Main/People"));
				Bookmark(desktop, "Ann");
				desktop.Ui(a => Drive.OpenFromCatalog("Main/People"));
				Bookmark(desktop, "Ann");
				// The second bookmark asked for as Ann is named Ann1. Both show as tabs of the
				// binder titled "Binder Name", the last entry of Shown.
				Assert.EndsWith(";Binder Name: Ann,Ann1 / Ann Muster", desktop.Ui(a => Shown(Find.Form<MainForm>(), "PersonName")));
				string[] navigation = desktop.Ui(a =>
				{
					ContextMenuStrip strip = SheetMenu();
					strip.Close();
					return strip.Items.OfType<ToolStripMenuItem>().First(i => i.Text == "Navigation").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
				});
				Assert.Equal(new[] { "Ann", "Ann1" }, navigation.Take(2));

				// The People binder's Person sheet lists them as well; the catalog shows them atop All Navigation.
				desktop.Ui(a => WindowMenu("People"));
				Assert.Equal(new[] { "Ann", "Ann1" }, desktop.Ui(a =>
				{
					ContextMenuStrip strip = SheetMenu();
					strip.Close();
					// Only the set of the first two items is checked here; OrderBy removes their
					// order from the assert.
					return strip.Items.OfType<ToolStripMenuItem>().First(i => i.Text == "Navigation").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).Take(2).OrderBy(t => t).ToArray();
				}));
				Assert.Subset(new System.Collections.Generic.HashSet<string>(desktop.Ui(a => Catalog.Paths())),
					new System.Collections.Generic.HashSet<string> { "All Navigation/Ann", "All Navigation/Ann1" });
				desktop.Ui(a => WindowMenu("Binder Name"));

				// The new bookmark is the current one: Close Bookmark closes it.
				desktop.Ui(a => PrivaLiaAppClient.AppClientBinderController.CloseSnapshotAction.Invoke());
				Assert.EndsWith(";Binder Name: Ann / Ann Muster", desktop.Ui(a => Shown(Find.Form<MainForm>(), "PersonName")));
				// The name of the stored, closed Ann1 is not given again.
				Bookmark(desktop, "Ann1");
				// Ann1 is closed but still stored, so asking for Ann1 again gives Ann2.
				Assert.EndsWith(";Binder Name: Ann,Ann2 / Ann Muster", desktop.Ui(a => Shown(Find.Form<MainForm>(), "PersonName")));
				desktop.Ui(a => PrivaLiaAppClient.AppClientBinderController.CloseSnapshotAction.Invoke());
				desktop.Ui(a => OnNode("All Navigation/All Bookmarks/Ann1", PrivaLiaAppClient.UserPrefsController.AddToFavoritesAction));
				// The path is spelt "Shorcuts" as the catalog names it.
				desktop.Ui(a => Drive.OpenFromCatalog("Shorcuts/Ann1"));
				Assert.EndsWith(";Binder Name: Ann,Ann1 / Ann Muster", desktop.Ui(a => Shown(Find.Form<MainForm>(), "PersonName")));
				desktop.Ui(a => PrivaLiaAppClient.AppClientBinderController.CloseSnapshotAction.Invoke());

				// Deleting Ann1, which is not open, leaves the open Ann alone.
				desktop.Ui(a => OnNode("All Navigation/All Bookmarks/Ann1", PrivaLiaAppClient.AppClientBinderController.DeleteSnapshotAction));
				Assert.EndsWith(";Binder Name: Ann / Ann Muster", desktop.Ui(a => Shown(Find.Form<MainForm>(), "PersonName")));
				Assert.Empty(desktop.Ui(a => Catalog.Paths().Where(p => p.EndsWith("/Ann1")).ToArray()));
				desktop.Ui(a => PrivaLiaAppClient.AppClientMainFormController.ExitAction.Invoke());
				desktop.WaitForExit();
				// After Exit the server's store is expected to keep Ann and to have dropped the
				// deleted Ann1.
				string store = File.ReadAllText(Path.Combine(session.Server.StoreFolder, "Users", "demo.xml"));
				Assert.Contains("<item key=\"Ann\">", store);
				Assert.DoesNotContain("<item key=\"Ann1\">", store);

				// The layout brings the open bookmark back at the next start.
				Desktop.ResetMachineState();
				using (var next = Desktop.Start("/host:127.0.0.1", "/port:" + session.Server.Port))
				{
					Session.LogIn(next, "demo", "Demo2026!");
					next.WaitFor(a => Find.Form<MainForm>() != null && Shown(Find.Form<MainForm>(), "PersonName") == "Binder Name: Ann / Ann Muster", timeoutMs: 60000);
				}
			}
		}
	}
}
