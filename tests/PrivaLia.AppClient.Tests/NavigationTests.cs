using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrivaLia.AppClient.Tests.Support;
using PrivaLia.AppUIWinForm.Navigation;
using Xunit;

namespace PrivaLia.AppClient.Tests
{
	public class NavigationTests
	{
		/// <summary>The navigation panel's button with the text.</summary>
		private static Button SearchButton(string text)
		{
			return Drive.Control<Button>(Find.Form<MainForm>().NavPanel, b => b.Text == text);
		}

		/// <summary>The current row's field of the Person table.</summary>
		private static string Person(string field)
		{
			return PrivaLiaAppClient.AppClientDataController.FormsDS.GetCurrentRow("Person")[field].ToString();
		}

		[Fact]
		public void FieldSearchNewCriteriaAndCtrlSearchFindTheRecordASavedSearchIsStoredAndABookmarkDrivesTheContext()
		{
			using (var session = Session.Start())
			{
				Desktop desktop = session.Desktop;
				DataTests.OpenPeople(session);
				BinderTests.Bookmark(desktop, "Ann");

				// Field search on the name, the criterion changed to Ben, then a new criterion on his age.
				DataTests.Focus(desktop, "PersonName");
				DataTests.ClickMenu(desktop, "navParentBarItem", "Field Search");
				DataTests.ClickMenu(desktop, "viewParentBarItem", "Navigation");
				desktop.Ui(a => Drive.Control<DataGridView>(Find.Form<MainForm>().NavPanel).Rows[0].Cells["Value"].Value = "Ben Meier");
				DataTests.Xdotool(desktop, "keydown ctrl");
				desktop.WaitFor(a => Control.ModifierKeys == Keys.Control);
				desktop.Ui(a => SearchButton("Search").PerformClick());
				Process.Start("xdotool", "keyup ctrl").WaitForExit();
				Assert.Equal("Ben Meier", desktop.Ui(a => Person("Name")));
				Assert.True(desktop.Ui(a => PrivaLiaAppClient.AppClientDataController.CurrentSearch.DBSearch.RetrieveAllData));
				DataTests.Focus(desktop, "PersonAge");
				DataTests.ClickMenu(desktop, "navParentBarItem", "New Criteria");
				// Add Criterion asks for the field of the search's table.
				desktop.Ui(a => { Find.Form<MainForm>().BeginInvoke(new MethodInvoker(SearchButton("Add Criterion").PerformClick)); });
				DataTests.OnForm(desktop, "Select Field", f =>
				{
					ListBox fields = Drive.Control<ListBox>(f);
					fields.SelectedIndex = fields.Items.Cast<PrivaLia.AppSpec.NameAndDescription>().ToList().FindIndex(i => i.Name == "Notes");
					f.AcceptButton.PerformClick();
				});
				desktop.WaitFor(a => !System.Windows.Forms.Application.OpenForms.Cast<Form>().Any(f => f.Text == "Select Field"));
				Assert.Equal(new[] { "Name = Ben Meier", "Age = 17", "Notes = " }, desktop.Ui(a => PrivaLiaAppClient.AppClientDataController.CurrentSearch.DBSearch.Criteria
					.Select(c => c.FieldName + " " + c.Operation + " " + c.Value).ToArray()));
				// A value the server refuses is reported, and the client goes on.
				desktop.Ui(a =>
				{
					Drive.Control<DataGridView>(Find.Form<MainForm>().NavPanel).Rows[1].Cells["Value"].Value = "old";
					Find.Form<MainForm>().BeginInvoke(new MethodInvoker(SearchButton("Search").PerformClick));
				});
				Assert.Contains("\"old\" is not a value for Person.Age", DataTests.CloseMessageBox(desktop, DialogResult.OK));
				desktop.Ui(a => Drive.Control<DataGridView>(Find.Form<MainForm>().NavPanel).Rows[1].Cells["Value"].Value = "17");

				// Save (the Save Search dialog): the server stores it under the given name and the panel lists it.
				desktop.Ui(a => { Find.Form<MainForm>().BeginInvoke(new MethodInvoker(SearchButton("Save").PerformClick)); });
				DataTests.OnForm(desktop, "Search Form", f =>
				{
					Find.Field<TextBox>(f, "searchNameTextBox").Text = "Ben";
					f.ValidateChildren();
					Find.Field<PrivaLia.WinFormCore.HorizontalDlgControlPanel>(f, "dlgControlPanel").OKButton.PerformClick();
				});
				desktop.WaitFor(a => Drive.Control<ListBox>(Find.Form<MainForm>().NavPanel).Items.Cast<object>().Any(i => i.ToString().StartsWith("Ben")));
				Assert.Contains("Name=\"Ben\"", File.ReadAllText(Path.Combine(session.Server.StoreFolder, "Searches.xml")));
				// The catalog lists the (private) search; its owner may read it also after a restart.
				Assert.Contains("All Navigation/All Searches/Ben", desktop.Ui(a => Catalog.Paths()));
				long id = desktop.Ui(a => PrivaLiaAppClient.AppClientDataController.DBNavItemCollection["Ben"].AppSpecId);
				Assert.Matches("key=\"" + id + "\">\\s*<value canRead=\"true\"", File.ReadAllText(Path.Combine(session.Server.StoreFolder, "Users", "demo.xml")));

				// The bookmark drives the context back to Ann; the data context panel shows it.
				desktop.Ui(a =>
				{
					ContextMenuStrip strip = BinderTests.SheetMenu();
					ToolStripMenuItem navigation = strip.Items.OfType<ToolStripMenuItem>().First(i => i.Text == "Navigation");
					navigation.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Ann").PerformClick();
					strip.Close();
				});
				Assert.Equal("Ann Muster", desktop.Ui(a => Person("Name")));
				desktop.Ui(a => PrivaLiaAppClient.UserPrefsController.ShowDataContextPanelAction.Invoke());
				Assert.Equal("Ann Muster", desktop.Ui(a => Drive.Control<DataGridView>(Find.Form<MainForm>().NavPanel.DataContextTab).Rows[0].Cells["Name"].Value));
			}
		}
	}
}
