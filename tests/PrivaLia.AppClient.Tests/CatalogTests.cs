/*
 * Drives the desktop's application catalog tree end to end. Each test starts a session with a
 * server and a desktop, acts on the tree through Input clicks and context-menu items inside
 * Desktop.Ui, and then checks the tree through Catalog.Paths, whose entries join node texts with
 * slashes. Where a change must last, the test also reads the server's store files. The private
 * helpers read the catalog's context menu through private fields and pick out the top-level
 * groups, which are the paths with no slash. Tests that restart the desktop exit it first and wait
 * for the process to end before logging in again against the same server port.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrivaLia.AppClient.Tests.Support;
using Xunit;

namespace PrivaLia.AppClient.Tests
{
	public class CatalogTests
	{
		[Fact]
		public void CatalogShowsTheGroupsAndANewReportNodeOpensForRenameOnceAfterARebuild()
		{
			using (var session = Session.Start())
			{
				// These paths are read once, before any rebuild, so this array holds the catalog
				// as first built.
				string[] paths = session.Desktop.Ui(a => Catalog.Paths());
				// Assert.Equal compares the top-level groups in tree order, not as a set, so a
				// reordering of the groups fails here.
				Assert.Equal(new[] { "Shorcuts", "All Navigation", "Configuration", "Main", "Reports" },
					session.Desktop.Ui(a => TopNodes()));
				foreach (string path in new[] { "All Navigation/All Searches/Adults", "Configuration/User Administration", "Main/People/Person",
					"Main/People/Common Codes", "Reports/New Chart Report", "Reports/New Pivot Report", "Reports/My Reports/PersonsByAge", "Reports/Shared Reports" })
				{
					Assert.Contains(path, paths);
				}
				// The Rules node must not show under Configuration for this user, even though User
				// Administration does.
				Assert.DoesNotContain("Configuration/Rules", paths);

				// Each rebuild of the catalog (here: binder names off and on) used to listen to the repository once more.
				session.Desktop.Ui(a =>
				{
					// Two toggles leave the preference as it was, but they rebuild the catalog
					// twice before the single click on New Chart Report below.
					PrivaLiaAppClient.UserPrefsController.ShowBinderNameInCatalogAction.Invoke();
					PrivaLiaAppClient.UserPrefsController.ShowBinderNameInCatalogAction.Invoke();
					Input.Click("Reports");
					Input.Click("Reports/New Chart Report");
				});
				// Counting with FindAll rather than using Contains is what catches a duplicate:
				// two entries under My Reports would give a length of 2.
				Assert.Equal(1, session.Desktop.Ui(a => Array.FindAll(Catalog.Paths(), p => p == "Reports/My Reports/New Chart Report").Length));
				// The new report's node must be left in label-edit mode, ready for the user to
				// type a name.
				Assert.True(session.Desktop.Ui(a => Find.Form<MainForm>().AppTreeView.IsEditing));
				// The new report must also reach the server, so the check reads the store's
				// AppObjects.xml directly and looks for the default name.
				Assert.Contains("ObjectName=\"New Chart Report\"", File.ReadAllText(Path.Combine(session.Server.StoreFolder, "AppObjects.xml")));
			}
		}

		[Fact]
		public void ItemsOpenOnAClickOrWithTheOptionOnADoubleClickAndOnEnterAndShowTheirRelatedNavigation()
		{
			using (var session = Session.Start())
			{
				Desktop desktop = session.Desktop;
				desktop.Ui(a =>
				{
					Input.Click("Main");
					Input.Click("Main/People");
				});
				// The main form's title names the sheet that is showing, and that is how these
				// tests tell which item a click or a key opened.
				Assert.StartsWith("DEMO - PrivaLia People (Person)", desktop.Ui(a => Find.Form<MainForm>().Text));
				// The Person sheet recommends the Adults search: it shows atop All Navigation, above the Related group.
				Assert.Equal(new[] { "All Navigation/Adults", "All Navigation/Related Searches" }, desktop.Ui(a => Catalog.Paths()).Where(p => p.StartsWith("All Navigation/")).Take(2));

				// The related searches go when the last binder closes.
				desktop.Ui(a => PrivaLiaAppClient.AppClientBinderController.CloseBinderAction.Invoke());
				// After CloseBinderAction closes the only open binder, the Related Searches group
				// must be gone from the whole tree.
				Assert.DoesNotContain("All Navigation/Related Searches", desktop.Ui(a => Catalog.Paths()));

				desktop.Ui(a =>
				{
					// This toggles the option that opens binders on a double click, so the single
					// click that follows must leave no MDI child open.
					PrivaLiaAppClient.UserPrefsController.ChangeDoubleClickOpenBinderAction.Invoke();
					Input.Click("Main/People");
				});
				Assert.Null(desktop.Ui(a => Find.Form<MainForm>().ActiveMdiChild));
				// The last argument of 2 makes this the double click that now opens Common Codes.
				desktop.Ui(a => Input.Click("Main/People/Common Codes", MouseButtons.Left, 2));
				Assert.StartsWith("DEMO - PrivaLia People (Common Codes)", desktop.Ui(a => Find.Form<MainForm>().Text));

				desktop.Ui(a =>
				{
					PrivaLiaAppClient.AppClientBinderController.CloseBinderAction.Invoke();
					// Starting from Main/People, the Down key moves to its first child, which the
					// title check below shows is Person, and Return then opens that child while
					// the double-click option is still on.
					Find.Form<MainForm>().AppTreeView.SelectedNode = Input.Node("Main/People");
					Input.Raise(Find.Form<MainForm>().AppTreeView, "KeyDown", new KeyEventArgs(Keys.Down));
					Input.Raise(Find.Form<MainForm>().AppTreeView, "KeyDown", new KeyEventArgs(Keys.Return));
				});
				Assert.StartsWith("DEMO - PrivaLia People (Person)", desktop.Ui(a => Find.Form<MainForm>().Text));
			}
		}

		[Fact]
		public void ContextMenuOffersTheItemsActionsWhichSortAddToFavouritesResizeAndMoveTheCatalog()
		{
			using (var session = Session.Start())
			{
				Desktop desktop = session.Desktop;
				// The menu's item texts are read inside the same Ui call as the right-click, while
				// the menu is open for that node.
				string[] menu = desktop.Ui(a =>
				{
					Input.Click("All Navigation/All Searches/Adults", MouseButtons.Right);
					return Array.ConvertAll(MenuItems(), item => item.Text);
				});
				// Only the presence of each item is checked, not its order or its enabled state.
				foreach (string text in new[] { "Large Icons", "Change Dock Position", "Close All", "Sort", "Open", "Open In New Window",
					"Open Bookmark", "Close Search", "Delete Search", "Delete Report", "Add To Favorites" })
				{
					Assert.Contains(text, menu);
				}

				desktop.Ui(a =>
				{
					Input.Click("Main");
					Input.Click("Main/People", MouseButtons.Right);
					// The first entry of the Sort submenu is clicked, and the index check below
					// shows that it puts Common Codes before Person.
					MenuItem("Sort").DropDownItems[0].PerformClick();
					Input.Click("Main/People", MouseButtons.Right);
					// Each action is preceded by its own right-click on its target node, so the
					// menu acts on that node.
					MenuItem("Add To Favorites").PerformClick();
					Input.Click("Main", MouseButtons.Right);
					MenuItem("Large Icons").PerformClick();
					Input.Click("Main", MouseButtons.Right);
					MenuItem("Change Dock Position").PerformClick();
				});
				string[] paths = desktop.Ui(a => Catalog.Paths());
				// Array.IndexOf gives each path's position in tree order, so after the sort Common
				// Codes must come before Person.
				Assert.True(Array.IndexOf(paths, "Main/People/Common Codes") < Array.IndexOf(paths, "Main/People/Person"));
				Assert.Contains("Shorcuts/People", paths);
				// The large-icon option must set both the UI setting and the tree's LeftImageList,
				// and the image list is compared by reference with the shared large binder image
				// list.
				Assert.True(desktop.Ui(a => PrivaLiaAppClient.UISettings.UseLargeAppCatalogIcons
					&& Find.Form<MainForm>().AppTreeView.LeftImageList == PrivaLia.AppUICommon.AppUICommonUtil.GetLargeBinderItemImageList()));
				// The rows show the large images.
				Assert.True(desktop.Ui(a => Input.Node("Main").Height) >= 34);
				// Change Dock Position moves the catalog's parent panel, not the tree control
				// itself, to the right edge.
				Assert.Equal(DockStyle.Right, desktop.Ui(a => Find.Form<MainForm>().AppTreeView.Parent.Dock));
			}
		}

		[Fact]
		public void DraggedItemsAndGroupsStayAfterARestartAndOneGroupOpensAtATime()
		{
			using (var session = Session.Start())
			{
				session.Desktop.Ui(a =>
				{
					Input.Drop("Main/People", "Shorcuts", 3);
					Input.Drop("Reports", "Main", 1);
					Input.Click("Main");
					// With Main selected, a MouseHover on the tree fills the help panel's pageBox,
					// and that text must mention People.
					Input.Raise(Find.Form<MainForm>().AppTreeView, "MouseHover", EventArgs.Empty);
				});
				Assert.Contains("People", session.Desktop.Ui(a => Find.Field<RichTextBox>(Find.Form<MainForm>().HelpPanel, "pageBox").Text));
				session.Desktop.Ui(a =>
				{
					// The single-open setting is turned on just before exit, and the restarted
					// desktop must still apply it.
					PrivaLiaAppClient.UISettings.SingleCatalogGroupOpen = true;
					PrivaLiaAppClient.AppClientMainFormController.ExitAction.Invoke();
				});
				// The first desktop must have exited before a second one starts against the same
				// server.
				session.Desktop.WaitForExit();

				using (var desktop = Desktop.Start("/host:127.0.0.1", "/port:" + session.Server.Port))
				{
					Session.LogIn(desktop, "demo", "Demo2026!");
					desktop.WaitFor(a => Find.Form<MainForm>() != null && Find.Form<MainForm>().Visible, timeoutMs: 60000);
					// Reports now comes before Main, and People still shows under Shorcuts, so
					// both drops survived the restart.
					Assert.Equal(new[] { "Shorcuts", "All Navigation", "Configuration", "Reports", "Main" }, desktop.Ui(a => TopNodes()));
					Assert.Contains("Shorcuts/People", desktop.Ui(a => Catalog.Paths()));
					desktop.Ui(a =>
					{
						// Because only one group may be open at a time, opening Reports after Main
						// must collapse Main.
						Input.Click("Main");
						Input.Click("Reports");
					});
					Assert.False(desktop.Ui(a => Input.Node("Main").Expanded));
				}
			}
		}

		[Fact]
		public void WithoutReadableSearchesABookmarkStillShowsUnderAllNavigationAndOnceUnderItsRelatedGroup()
		{
			// The user may not read the search (101) nor the Configuration group (6).
			int port = CustomServer.FreePort();
			// Each group of three arguments names a store file, a text to find in it and the text
			// that replaces it, so both edits to Users/demo.xml switch canRead off.
			using (CustomServer.Start(port, "Users/demo.xml", "\"101\"><value canRead=\"true", "\"101\"><value canRead=\"false",
				"Users/demo.xml", "\"6\"><value canRead=\"true", "\"6\"><value canRead=\"false"))
			using (Desktop desktop = CustomServer.StartDesktop(port))
			{
				// With neither the search nor Configuration readable, both the All Navigation
				// group and the Configuration group are absent.
				Assert.Equal(new[] { "Shorcuts", "Main", "Reports" }, desktop.Ui(a => TopNodes()));

				desktop.Ui(a =>
				{
					Input.Click("Main/People");
					// BeginInvoke queues the snapshot action, so this Ui call returns before the
					// rename dialog opens, and the test then waits for that dialog.
					Find.Form<MainForm>().BeginInvoke(new Action(PrivaLiaAppClient.AppClientBinderController.CreateSnapshotAction.Invoke));
				});
				desktop.WaitFor(a => Find.Form<UI.SnapshotRenameDlg>() != null);
				desktop.Ui(a =>
				{
					Find.Form<UI.SnapshotRenameDlg>().SnapShotName = "Mine";
					// Setting DialogResult to OK closes the modal dialog and accepts the name
					// Mine.
					Find.Form<UI.SnapshotRenameDlg>().DialogResult = DialogResult.OK;
				});
				// Creating the bookmark is what brings All Navigation back, with Mine listed under
				// All Bookmarks.
				desktop.WaitFor(a => Input.Node("All Navigation/All Bookmarks/Mine") != null);
				Assert.Equal(new[] { "Shorcuts", "All Navigation", "Main", "Reports" }, desktop.Ui(a => TopNodes()));

				desktop.Ui(a =>
				{
					((PrivaLia.AppUIWinForm.BinderPanel)Find.Form<MainForm>().ActiveMdiChild).TabControl.SelectedIndex = 1;
					((PrivaLia.AppUIWinForm.BinderPanel)Find.Form<MainForm>().ActiveMdiChild).TabControl.SelectedIndex = 0;
				});
				// Reading the parent node's text checks that Mine sits directly under Related
				// Searches.
				Assert.Equal("Related Searches", desktop.Ui(a => Input.Node("All Navigation/Related Searches/Mine").Parent.Text));
				Assert.True(desktop.Ui(a => Input.Node("All Navigation/Mine") != null));
			}
		}

		[Fact]
		public void TheMenuActsOnTheClickedSearchOrBookmarkAndAllNavigationKeepsItsGroupsAndOneCopyOfEachFavourite()
		{
			using (var session = Session.Start())
			{
				Desktop desktop = session.Desktop;
				desktop.Ui(a => Input.Click("Main/People"));
				// BinderTests.Bookmark adds a bookmark to the open People binder, and the later
				// path checks find it under All Bookmarks.
				BinderTests.Bookmark(desktop, "Ann");
				desktop.Ui(a =>
				{
					Input.Click("Main/People");
					Input.Click("All Navigation/All Searches/Adults", MouseButtons.Right);
					MenuItem("Add To Favorites").PerformClick();
					Input.Click("All Navigation/All Searches/Adults");
				});
				// Opening a search keeps the sheet's Related group.
				Assert.Contains("All Navigation/Related Searches/Ann", desktop.Ui(a => Catalog.Paths()));
				// A field search is the current search; a group offers no bookmark or search items.
				DataTests.Focus(desktop, "PersonName");
				// Field Search is picked on the focused PersonName field, which makes Person.Name
				// the current search for the checks below.
				DataTests.ClickMenu(desktop, "navParentBarItem", "Field Search");
				Assert.Empty(desktop.Ui(a =>
				{
					Input.Click("Main", MouseButtons.Right);
					// Only enabled items whose text ends in Bookmark or Search, apart from the
					// Open items, are kept, and a right-click on a group must leave none of them.
					return Array.ConvertAll(Array.FindAll(MenuItems(), i => i.Enabled && (i.Text.EndsWith("Bookmark") || i.Text.EndsWith("Search"))
						&& !i.Text.StartsWith("Open")), i => i.Text);
				}));

				// Close Search on the open Adults closes Adults, not the current search.
				desktop.Ui(a =>
				{
					Input.Click("All Navigation/All Searches/Adults", MouseButtons.Right);
					// Close Search here must act on the right-clicked Adults, not on the current
					// Person.Name search.
					MenuItem("Close Search").PerformClick();
					PrivaLia.AppUIWinForm.BinderPanel people = (PrivaLia.AppUIWinForm.BinderPanel)Find.Form<MainForm>().ActiveMdiChild;
					people.TabControl.SelectedIndex = 1;
					people.TabControl.SelectedIndex = 0;
				});
				// The IsActive flags of both navigation items are joined into one string, so a
				// single assertion shows both states.
				Assert.Equal("Person.Name open, Adults closed", desktop.Ui(a => string.Join(", ", Array.ConvertAll(new[] { "Person.Name", "Adults" },
					n => n + (PrivaLiaAppClient.AppClientDataController.DBNavItemCollection[n].IsActive ? " open" : " closed")))));
				string[] paths = desktop.Ui(a => Catalog.Paths());
				Assert.Contains("All Navigation/All Searches/Adults", paths);
				Assert.Contains("All Navigation/All Bookmarks/Ann", paths);
				// Assert.Single fails if Adults appears twice, so adding it to favourites must
				// give exactly one Shorcuts entry.
				Assert.Single(paths, "Shorcuts/Adults");

				// Delete Search deletes it on the server and in the catalog.
				desktop.Ui(a =>
				{
					Input.Click("All Navigation/All Searches/Adults", MouseButtons.Right);
					MenuItem("Delete Search").PerformClick();
				});
				// The deleted search must be gone from the server's Searches.xml as well as from
				// every catalog path.
				Assert.DoesNotContain("Name=\"Adults\"", File.ReadAllText(Path.Combine(session.Server.StoreFolder, "Searches.xml")));
				Assert.DoesNotContain("Adults", string.Join(";", desktop.Ui(a => Catalog.Paths())));
			}
		}

		/// <summary>
		/// Reaches the tree's private appCatalogMenu and then its menuStrip, and copies the items
		/// as they stand at that moment, so callers right-click the target node first.
		/// </summary>
		private static ToolStripItem[] MenuItems()
		{
			object menu = Find.Field<object>(Find.Form<MainForm>().AppTreeView, "appCatalogMenu");
			ToolStripItemCollection items = Find.Field<ContextMenuStrip>(menu, "menuStrip").Items;
			ToolStripItem[] result = new ToolStripItem[items.Count];
			items.CopyTo(result, 0);
			return result;
		}

		internal static ToolStripMenuItem MenuItem(string text)
		{
			// Array.Find returns null when no item has that text, and the cast throws if the
			// matching item is not a ToolStripMenuItem.
			return (ToolStripMenuItem)Array.Find(MenuItems(), item => item.Text == text);
		}

		private static string[] TopNodes()
		{
			// The top-level nodes are the paths with no slash, kept in tree order.
			return Array.FindAll(Catalog.Paths(), p => !p.Contains("/"));
		}
	}
}
