using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MapRenderer;
using PrivaLia.AppClient.Tests.Support;
using PrivaLia.AppUICommon.Mapping;
using PrivaLia.AppUIWinForm;
using Xunit;

namespace PrivaLia.AppClient.Tests
{
	public class ConfigTests
	{
		[Fact]
		public void UserAdministrationShowsEachConfigurationTableAndSavesAnEditedHoliday()
		{
			using (var session = Session.Start())
			{
				session.Desktop.Ui(a => Drive.OpenFromCatalog("Configuration/User Administration"));
				session.Desktop.WaitFor(a => Drive.AnyControl<BinderPanel>() != null);
				string shown = session.Desktop.Ui(a =>
				{
					BinderPanel panel = Drive.AnyControl<BinderPanel>();
					string text = "";
					for (int i = 0; i < panel.TabControl.TabPages.Count; i++)
					{
						panel.TabControl.SelectedIndex = i;
						DataGridView grid = Drive.Control<DataGridView>(panel.TabControl.TabPages[i]);
						text += panel.TabControl.TabPages[i].Text + ":" + grid.Name + "=" + grid.Rows[0].Cells[grid.ColumnCount - 1].Value + ";";
					}
					return text;
				});
				Assert.Equal("Application:GNAppConfig=support@example.org;Letters:GNLetter=PersonLetter.rtf;Holidays:GNHoliday=National Day;Attributes:GNAttribute=Details;Resource Groups:GNResourceGroup=demo;", shown);

				// The user types into the holiday's cell and commits from the sheet menu while the cell is still being edited.
				Desktop desktop = session.Desktop;
				desktop.Ui(a => Drive.AnyControl<BinderPanel>().TabControl.SelectedIndex = 2);
				desktop.Ui(a =>
				{
					DataGridView grid = Drive.AnyControl<DataGridView>(g => g.Name == "GNHoliday");
					grid.Focus();
					grid.CurrentCell = grid.Rows[0].Cells["Description"];
				});
				DataTests.Xdotool(desktop, "key ctrl type --delay 50 \"Swiss National Day\"");
				DataTests.CommitFromSheetMenu(desktop);
				Assert.Contains("<Description>Swiss National Day</Description>", DataTests.Store(session));

				// A new row takes the typed value, the blank one the grid then offers is not stored; Delete on a row, the last one
				// being typed into included, deletes it and nothing else.
				DataTests.Xdotool(desktop, "key Down type --delay 50 \"New Year\"");
				DataTests.Xdotool(desktop, "key Return type --delay 50 \"Easter\"");
				DeleteRow(desktop, "GNHoliday", 2);
				DataTests.CommitFromSheetMenu(desktop);
				Assert.Equal(new[] { "Swiss National Day", "New Year" }, Holidays(session));
				DeleteRow(desktop, "GNHoliday", 1);
				DataTests.CommitFromSheetMenu(desktop);
				Assert.Equal(new[] { "Swiss National Day" }, Holidays(session));

				// In the last row, the headers of the last two rows are shift-clicked: Delete deletes both.
				Click(desktop, "GNHoliday", 2, 1, "", "type --delay 50 \"Easter\"");
				DataTests.Xdotool(desktop, "key Return type --delay 50 \"Whitsun\"");
				DataTests.CommitFromSheetMenu(desktop);
				Click(desktop, "GNHoliday", -1, 1, "", "");
				Click(desktop, "GNHoliday", -1, 2, "keydown shift", "keyup shift key Delete");
				DataTests.CommitFromSheetMenu(desktop);
				Assert.Equal(new[] { "Swiss National Day" }, Holidays(session));

				// A table left with no rows takes a typed first row.
				DeleteRow(desktop, "GNHoliday", 0);
				DataTests.CommitFromSheetMenu(desktop);
				Assert.Empty(Holidays(session));
				Click(desktop, "GNHoliday", 2, 0, "", "type --delay 50 \"Spring\"");
				DataTests.CommitFromSheetMenu(desktop);
				Assert.Equal(new[] { "Spring" }, Holidays(session));
			}
		}

		/// <summary>Clicks the row's header in the grid and presses Delete.</summary>
		private static void DeleteRow(Desktop desktop, string gridName, int row)
		{
			Click(desktop, gridName, -1, row, "", "key Delete");
		}

		/// <summary>Runs the xdotool commands before, clicks the grid's cell (column -1: the row's header), then runs those after.</summary>
		private static void Click(Desktop desktop, string gridName, int column, int row, string before, string after)
		{
			int[] cell = desktop.Ui(a =>
			{
				object[] p = (object[])a;
				DataGridView grid = Drive.AnyControl<DataGridView>(g => g.Name == (string)p[0]);
				System.Drawing.Rectangle bounds = grid.GetCellDisplayRectangle((int)p[1], (int)p[2], false);
				System.Drawing.Point point = grid.PointToScreen(new System.Drawing.Point(bounds.X + 5, bounds.Y + bounds.Height / 2));
				return new[] { point.X, point.Y };
			}, new object[] { gridName, column, row });
			DataTests.Xdotool(desktop, before + " mousemove " + cell[0] + " " + cell[1] + " click 1 sleep 0.5 " + after);
		}

		/// <summary>The descriptions of the holidays the server stores (blank for none).</summary>
		private static string[] Holidays(Session session)
		{
			return System.Xml.Linq.XDocument.Parse(DataTests.Store(session)).Descendants("GNHoliday").Select(e => (string)e.Element("Description") ?? "").ToArray();
		}
	
		/// <summary>Runs the map action later (it opens a modal dialog); 0 Add Map Reference, 1 New Map, 2 Remove Map, 3 Map Properties.</summary>
		private static void InvokeLater(Desktop desktop, int action)
		{
			desktop.Ui(a =>
			{
				MappingController maps = MappingSession.Instance.GetMapController();
				var item = new[] { maps.OpenMapFileAction, maps.NewMapAction, maps.RemoveMapAction, maps.MapRefPropertiesAction }[(int)a];
				Find.Form<MainForm>().BeginInvoke(new Action(() => item.Invoke()));
			}, action);
		}

		/// <summary>Waits for the form of that type name and runs the answer on it; returns what it returns.</summary>
		private static string Answer(Desktop desktop, string formType, Func<object, string> answer, string text = null)
		{
			desktop.WaitFor(a => System.Windows.Forms.Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == (string)a && f.Visible), formType);
			return desktop.Ui(answer, text);
		}

		[Fact]
		public void AMapUserOpensMapsFromTheMapsGroupAndItsMenuAddsShowsAndRemovesMapReferences()
		{
			Desktop.ResetMachineState();
			using (var server = CustomServer.Start(CustomServer.FreePort(), "Users/mapper.xml", "\"-6\"><value canRead=\"true\" canModify=\"true\"", "\"-6\"><value canRead=\"true\" canModify=\"false\""))
			using (var desktop = Desktop.Start("/host:127.0.0.1", "/port:" + server.Port, "/firstuse"))
			{
				Session.LogIn(desktop, "mapper", "Map2026!");
				desktop.WaitFor(a => Find.Form<MainForm>() != null && Find.Form<MainForm>().Visible, timeoutMs: 60000);
				desktop.Ui(a => Drive.OpenFromCatalog("Show All Maps/Cities"));
				desktop.WaitFor(a => Drive.AnyControl<MapControl>() != null);
				Assert.Equal("Map: Cities.map", desktop.Ui(a => Drive.AnyControl<MapControl>().Text));

				InvokeLater(desktop, 3);
				Assert.Contains("File: Cities.map", Answer(desktop, "MessageBoxForm", a => Drive.CloseMessageBox(DialogResult.OK)));

				InvokeLater(desktop, 1);
				Answer(desktop, "DialogForm", a =>
				{
					var dialog = Find.Field<CommonDialog>(System.Windows.Forms.Application.OpenForms.Cast<Form>().First(f => f.GetType().Name == "DialogForm"), "owner");
					Find.Field<ComboBox>(dialog, "fileNameComboBox").Text = (string)a;
					Find.Field<Button>(dialog, "openSaveButton").PerformClick();
					return null;
				}, Path.Combine(server.StoreFolder, "Roads.map"));
				desktop.WaitFor(a => Catalog.Paths().Contains("Show All Maps/Roads"));
				Assert.Contains("Roads.map", File.ReadAllText(Path.Combine(server.StoreFolder, "AppObjects.xml")));

				desktop.Ui(a =>
				{
					var tree = Find.Form<MainForm>().AppTreeView;
					tree.SelectedNode = tree.Nodes.Cast<Syncfusion.Windows.Forms.Tools.TreeNodeAdv>().First(n => n.Text == "Show All Maps").Nodes.Cast<Syncfusion.Windows.Forms.Tools.TreeNodeAdv>().First(n => n.Text == "Roads");
					tree.SetCurrentApplicationItem();
				});
				InvokeLater(desktop, 2);
				Answer(desktop, "MessageBoxForm", a => Drive.CloseMessageBox(DialogResult.Yes));
				desktop.WaitFor(a => !Catalog.Paths().Contains("Show All Maps/Roads"));
				Assert.DoesNotContain("Roads", File.ReadAllText(Path.Combine(server.StoreFolder, "AppObjects.xml")));

				// Without the sheet's modify right (here Letters) a configuration grid deletes no row either.
				desktop.Ui(a => Drive.OpenFromCatalog("Configuration/User Administration"));
				desktop.WaitFor(a => Drive.AnyControl<BinderPanel>() != null);
				desktop.Ui(a => Drive.AnyControl<BinderPanel>().TabControl.SelectedIndex = 1);
				DeleteRow(desktop, "GNLetter", 0);
				Assert.Equal(1, desktop.Ui(a => Drive.AnyControl<DataGridView>(g => g.Name == "GNLetter").Rows.Count));
			}
		}
	}
}
