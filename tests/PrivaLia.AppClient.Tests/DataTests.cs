using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrivaLia.AppClient.Tests.Support;
using PrivaLia.DB.Schema;
using PrivaLia.DB.Transaction;
using Xunit;

namespace PrivaLia.AppClient.Tests
{
	public class DataTests
	{
		/// <summary>Opens the People binder from the catalog; its Person sheet shows Ann (PersonID 1).</summary>
		internal static void OpenPeople(Session session)
		{
			session.Desktop.Ui(a => Drive.OpenFromCatalog("Main/People"));
		}

		/// <summary>Types the text into the active sheet's box and leaves the box, as a user does.</summary>
		internal static void Type(Desktop desktop, string box, string text)
		{
			desktop.Ui(a =>
			{
				string[] p = (string[])a;
				Control sheet = PrivaLiaAppClient.GetActiveSheet();
				TextBox edit = Drive.Control<TextBox>(sheet, b => b.Name == p[0]);
				edit.Focus();
				edit.Text = p[1];
				Drive.Control<TextBox>(sheet, b => b.Name != p[0]).Focus();
			}, new[] { box, text });
		}

		/// <summary>The text of the active sheet's box.</summary>
		internal static string Field(Desktop desktop, string box)
		{
			return desktop.Ui(a => Box((string)a).Text, box);
		}

		/// <summary>The active sheet's box (on the UI thread).</summary>
		internal static TextBox Box(string name)
		{
			return Drive.Control<TextBox>(PrivaLiaAppClient.GetActiveSheet(), b => b.Name == name);
		}

		/// <summary>Focuses the active sheet's box.</summary>
		internal static void Focus(Desktop desktop, string box)
		{
			desktop.Ui(a =>
			{
				Find.Form<MainForm>().Activate();
				Drive.Control<TextBox>(PrivaLiaAppClient.GetActiveSheet(), b => b.Name == (string)a).Focus();
			}, box);
		}

		/// <summary>Presses the keys in the main window with the box focused (through the X server, so the program's own key handling runs).</summary>
		internal static void Keys(Desktop desktop, string box, string keys)
		{
			Focus(desktop, box);
			Xdotool(desktop, "key " + keys);
		}

		/// <summary>Runs the xdotool command (keys) on this desktop's main window, focused first.</summary>
		internal static void Xdotool(Desktop desktop, string command)
		{
			long window = desktop.Ui(a => Find.Form<MainForm>().Handle.ToInt64());
			Process.Start("xdotool", "windowfocus --sync " + window + " " + command).WaitForExit();
		}

		/// <summary>Waits for a message box, closes it with the result and returns its text.</summary>
		internal static string CloseMessageBox(Desktop desktop, DialogResult result)
		{
			string text = null;
			for (int i = 0; i < 50 && text == null; i++)
			{
				System.Threading.Thread.Sleep(200);
				text = desktop.Ui(a =>
				{
					Form box = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
					if (box == null)
					{
						return null;
					}
					box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == a.ToString()).PerformClick();
					return box.Text + ": " + Find.Field<string>(box, "msgbox_text");
				}, result);
			}
			return text;
		}

		/// <summary>Opens the main menu (field name of its item) as a click does and clicks the item with the text in it or its submenus.</summary>
		internal static void ClickMenu(Desktop desktop, string menu, string text)
		{
			desktop.Ui(a =>
			{
				string[] p = (string[])a;
				ToolStripMenuItem parent = Find.Field<ToolStripMenuItem>(Find.Form<MainForm>(), p[0]);
				parent.ShowDropDown();
				ToolStripMenuItem item = parent.DropDownItems.OfType<ToolStripMenuItem>().SelectMany(i => new[] { i }.Concat(i.DropDownItems.OfType<ToolStripMenuItem>())).First(i => i.Text == p[1]);
				item.PerformClick();
				parent.HideDropDown();
			}, new[] { menu, text });
		}

		/// <summary>Commits from the active sheet's menu.</summary>
		internal static void CommitFromSheetMenu(Desktop desktop)
		{
			desktop.Ui(a =>
			{
				ContextMenuStrip strip = BinderTests.SheetMenu();
				strip.Items.Cast<ToolStripItem>().First(i => i.Text == "Commit").PerformClick();
				strip.Close();
			});
		}

		/// <summary>Clicks the item of the control's context menu later (it may open a modal dialog).</summary>
		internal static void MenuLater(Desktop desktop, string control, string item)
		{
			desktop.Ui(a =>
			{
				string[] p = (string[])a;
				Control owner = Drive.AnyControl<Control>(c => c.Name == p[0]);
				ToolStripItem menuItem = owner.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == p[1]);
				owner.BeginInvoke(new System.Action(menuItem.PerformClick));
			}, new[] { control, item });
		}

		/// <summary>Right-clicks the control through the X server and clicks the item of the menu that opens (later: it may open a
		/// modal dialog); the control's own menu must be the one shown.</summary>
		internal static void RightClickMenu(Desktop desktop, string control, string item)
		{
			string window = desktop.Ui(a =>
			{
				Control owner = Drive.AnyControl<Control>(c => c.Name == (string)a);
				return owner.Handle + " " + owner.Width / 2 + " " + owner.Height / 2;
			}, control);
			Xdotool(desktop, "mousemove --window " + window + " click 3");
			desktop.WaitFor(a => Drive.AnyControl<Control>(c => c.Name == (string)a).ContextMenuStrip.Visible, control, 5000);
			Assert.False(desktop.Ui(a => Find.Field<ContextMenuStrip>(PrivaLiaAppClient.GetActiveSheet().SheetMenu, "menuStrip")?.Visible ?? false), "the sheet menu opened too");
			desktop.Ui(a => Drive.AnyControl<Control>(c => c.Name == (string)a).ContextMenuStrip.Close(), control);
			MenuLater(desktop, control, item);
		}

		/// <summary>Waits for the open form whose text starts so, and returns its type name.</summary>
		internal static string WaitForForm(Desktop desktop, string text)
		{
			desktop.WaitFor(a => System.Windows.Forms.Application.OpenForms.Cast<Form>().Any(f => f.Visible && f.Text.StartsWith((string)a)), text);
			return desktop.Ui(a => System.Windows.Forms.Application.OpenForms.Cast<Form>().Last(f => f.Text.StartsWith((string)a)).GetType().Name, text);
		}

		/// <summary>Clicks the main toolbar's button with the text later (its expression may open a modal dialog).</summary>
		internal static void Toolbar(Desktop desktop, string text)
		{
			desktop.Ui(a =>
			{
				ToolStripItem button = Find.Field<ToolStrip>(Find.Form<MainForm>(), "mainFormToolStrip").Items.Cast<ToolStripItem>().First(i => i.Text == (string)a);
				Find.Form<MainForm>().BeginInvoke(new System.Action(button.PerformClick));
			}, text);
		}

		/// <summary>Runs the action on the open form whose text starts so.</summary>
		internal static void OnForm(Desktop desktop, string text, System.Action<Form> action)
		{
			WaitForForm(desktop, text);
			desktop.Ui(a =>
			{
				object[] p = (object[])a;
				((System.Action<Form>)p[1])(System.Windows.Forms.Application.OpenForms.Cast<Form>().Last(f => f.Text.StartsWith((string)p[0])));
			}, new object[] { text, action });
		}

		/// <summary>The addresses the server stores for the person.</summary>
		internal static int StoredAddresses(Session session, int personId)
		{
			return System.Xml.Linq.XDocument.Load(Path.Combine(session.Server.StoreFolder, "Data.xml")).Descendants("PersonAddress").Count(e => (int)e.Element("PersonID") == personId);
		}

		/// <summary>Closes the other windows, then, once no dialog's loop runs (it would take the main loop's quit), the main window,
		/// and waits for the desktop's exit. (After modal dialogs, under Mono the session's Dispose, Application.Exit, may leave
		/// the message loop running behind the connection popup.)</summary>
		internal static void Close(Desktop desktop)
		{
			desktop.Ui(a =>
			{
				foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => !(f is MainForm)).ToArray())
				{
					form.Close();
				}
			});
			desktop.WaitFor(a => !System.Windows.Forms.Application.OpenForms.Cast<Form>().Any(f => f.Modal));
			desktop.Ui(a => Find.Form<MainForm>().Close());
			desktop.WaitForExit();
		}

		/// <summary>The server's stored rows.</summary>
		internal static string Store(Session session)
		{
			return File.ReadAllText(Path.Combine(session.Server.StoreFolder, "Data.xml"));
		}

		/// <summary>The lines of the navigation panel's pending data tab.</summary>
		internal static string Pending(Desktop desktop)
		{
			return desktop.Ui(a => string.Join("|", Find.Field<ListBox>(Find.Form<MainForm>().NavPanel, "pendingDataList").Items.Cast<object>()));
		}

		[Fact]
		public void EditPendingDataCommitAndRejectReachTheServerAndSurviveARestart()
		{
			using (var session = Session.Start())
			{
				OpenPeople(session);
				ClickMenu(session.Desktop, "viewParentBarItem", "Pending Data");
				// Typed and committed from the sheet menu while the box still has the focus.
				Keys(session.Desktop, "PersonName", "ctrl+a");
				Xdotool(session.Desktop, "type --delay 50 \"Ann Example\"");
				CommitFromSheetMenu(session.Desktop);
				Assert.Contains("<Name>Ann Example</Name>", Store(session));
				Assert.Equal("", Pending(session.Desktop));

				// The open pending data tab follows the edits.
				Type(session.Desktop, "PersonNotes", "Rejected");
				Assert.Equal("Modified Person 1", Pending(session.Desktop));
				session.Desktop.Ui(a => PrivaLiaAppClient.AppClientDataController.RejectChangesAction.Invoke());
				Assert.Equal("Prefers e-mail", Field(session.Desktop, "PersonNotes"));
				Assert.Equal("", Pending(session.Desktop));

				session.Desktop.Ui(a => PrivaLiaAppClient.AppClientMainFormController.ExitAction.Invoke());
				session.Desktop.WaitForExit();
				Desktop.ResetMachineState();
				using (var desktop = Desktop.Start("/host:127.0.0.1", "/port:" + session.Server.Port, "/firstuse"))
				{
					Session.LogIn(desktop, "demo", "Demo2026!");
					desktop.WaitFor(a => Find.Form<MainForm>() != null && Find.Form<MainForm>().Visible, timeoutMs: 60000);
					desktop.Ui(a => Drive.OpenFromCatalog("Main/People"));
					Assert.Equal("Ann Example", Field(desktop, "PersonName"));
					Assert.DoesNotContain("Rejected", Store(session));
				}
			}
		}

		[Fact]
		public void ASheetShownAgainShowsTheCurrentRecordAndNeitherASearchNorLeavingItsFieldsChangesOne()
		{
			using (var session = Session.Start())
			{
				Desktop desktop = session.Desktop;
				OpenPeople(session);
				ClickMenu(desktop, "viewParentBarItem", "Navigation");
				desktop.Ui(a =>
				{
					ListBox searches = Drive.Control<ListBox>(Find.Form<MainForm>().NavPanel);
					searches.SelectedIndex = searches.FindString("Adults");
					Input.Raise(searches, "DoubleClick", System.EventArgs.Empty);
				});
				// Carla (52) is found on the Person sheet, then Ann again (18 and over) on the Common Codes sheet.
				foreach (string age in new[] { "50", "18" })
				{
					desktop.Ui(a =>
					{
						Drive.Control<DataGridView>(Find.Form<MainForm>().NavPanel).Rows[0].Cells["Value"].Value = a;
						Drive.Control<Button>(Find.Form<MainForm>().NavPanel, b => b.Text == "Search").PerformClick();
						((PrivaLia.AppUIWinForm.BinderPanel)Find.Form<MainForm>().MdiChildren[0]).TabControl.SelectedIndex = 1;
					}, age);
				}
				desktop.Ui(a => ((PrivaLia.AppUIWinForm.BinderPanel)Find.Form<MainForm>().MdiChildren[0]).TabControl.SelectedIndex = 0);
				Assert.Equal("Ann Muster", Field(desktop, "PersonName"));
				foreach (string box in new[] { "PersonName", "PersonAge", "PersonNotes", "PersonName" })
				{
					Focus(desktop, box);
				}
				desktop.Ui(a => PrivaLiaAppClient.AppClientMainFormController.TogglePendingDataAction.Invoke());
				Assert.Equal("", Pending(desktop));
			}
		}

		[Fact]
		public void AutoCommitRunsByTimerAndOnLeavingTheBinder()
		{
			using (var session = Session.Start())
			{
				OpenPeople(session);
				session.Desktop.Ui(a => PrivaLiaAppClient.UserPrefsController.EnableAutoCommitAction.Invoke());
				Type(session.Desktop, "PersonName", "Ann Leaving");
				session.Desktop.Ui(a => PrivaLiaAppClient.AppClientBinderController.CloseAllAction.Invoke());
				Assert.Contains("<Name>Ann Leaving</Name>", Store(session));

				OpenPeople(session);
				session.Desktop.Ui(a =>
				{
					PrivaLiaAppClient.UserPrefsController.AutoCommitSettings.EnableTimer = true;
					PrivaLiaAppClient.UserPrefsController.SetAutoCommitTimerFrequency("1");
				});
				Type(session.Desktop, "PersonName", "Ann Timer");
				session.Desktop.WaitFor(a => !PrivaLiaAppClient.AppClientDataController.DataEngine.HasPendingData, timeoutMs: 5000);
				Assert.Contains("<Name>Ann Timer</Name>", Store(session));
			}
		}

		[Fact]
		public void ACommitOfARecordChangedBehindTheClientsBackOpensThePendingDataPanel()
		{
			using (var session = Session.Start())
			{
				OpenPeople(session);
				Type(session.Desktop, "PersonName", "Ann Mine");
				session.Desktop.Ui(a =>
				{
					// A second data store over the same server: another user's session changes Ann first.
					DataEngine other = new DataEngine();
					other.FormsDS.Merge(SchemaManager.Schema.SchemaDataSet.Clone());
					other.FillData("Person", string.Empty);
					other.FormsDS.Tables["Person"].Rows[0]["Name"] = "Ann Theirs";
					other.CommitData(true);
					PrivaLiaAppClient.AppClientDataController.CommitDataAction.Invoke();
				});
				Assert.Equal("Modified Person 1|Refused: Person 1: The record was changed by another user since you read it.", Pending(session.Desktop));
				Assert.Contains("<Name>Ann Theirs</Name>", Store(session));
				Assert.DoesNotContain("Ann Mine", Store(session));
			}
		}

		[Fact]
		public void CopyToListCutCopyPasteAndDuplicateMakeTheRecordsTheServerStores()
		{
			using (var session = Session.Start())
			{
				OpenPeople(session);
				Focus(session.Desktop, "PersonName");
				// Person is a list table: Copy To List copies Ann's two addresses under the list (person) Carla Rossi, then shows her.
				ClickMenu(session.Desktop, "dataParentBarItem", "Carla Rossi");
				session.Desktop.Ui(a => PrivaLiaAppClient.AppClientDataController.CommitDataAction.Invoke());
				Assert.Equal(3, StoredAddresses(session, 3));

				ClickMenu(session.Desktop, "dataParentBarItem", "Copy Record With Children");
				ClickMenu(session.Desktop, "dataParentBarItem", "Paste Record");
				session.Desktop.Ui(a => PrivaLiaAppClient.AppClientDataController.CommitDataAction.Invoke());
				Assert.Equal(3, StoredAddresses(session, 4));

				// Cut and paste moves the copy with its addresses (a new record); duplicate and copy take the record alone.
				ClickMenu(session.Desktop, "dataParentBarItem", "Cut Record");
				ClickMenu(session.Desktop, "dataParentBarItem", "Paste Record");
				ClickMenu(session.Desktop, "dataParentBarItem", "Duplicate Record");
				ClickMenu(session.Desktop, "dataParentBarItem", "Copy Record");
				ClickMenu(session.Desktop, "dataParentBarItem", "Paste Record");
				session.Desktop.Ui(a => PrivaLiaAppClient.AppClientDataController.CommitDataAction.Invoke());
				Assert.Equal(new[] { 0, 3, 0, 0 }, new[] { 4, 5, 6, 7 }.Select(id => StoredAddresses(session, id)));
				Assert.Equal(4, System.Text.RegularExpressions.Regex.Matches(Store(session), "<Name>Carla Rossi</Name>").Count);

				// The commit took the cut record away; the record pasted last is still current, and Alt+D deletes it.
				Keys(session.Desktop, "PersonName", "alt+d");
				Assert.Equal("Delete Record: This action will permanently delete Person", CloseMessageBox(session.Desktop, DialogResult.Yes));
				session.Desktop.WaitFor(a => PrivaLiaAppClient.AppClientDataController.FormsDS.Tables["Person"].Select("Name = 'Carla Rossi'").Length == 3);
				Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(Store(session), "<Name>Carla Rossi</Name>").Count);
			}
		}

		[Fact]
		public void TheCalculatorAndTheSpellCheckerEditTheSheetsFields()
		{
			using (var session = Session.Start())
			{
				OpenPeople(session);
				// Text being typed into Notes stays while the calculator changes Age, and a commit stores it.
				string notes = session.Desktop.Ui(a => Box("PersonNotes").Handle.ToString());
				Xdotool(session.Desktop, "mousemove --window " + notes + " 20 5 click 1 key ctrl+a type --delay 50 \"Night owl\"");
				RightClickMenu(session.Desktop, "PersonAge", "Calculator");
				session.Desktop.WaitFor(a => Find.Field<Control>(PrivaLiaAppClient.AppClientDataController, "appCalculator").Visible);
				session.Desktop.Ui(a =>
				{
					Control calculator = Find.Field<Control>(PrivaLiaAppClient.AppClientDataController, "appCalculator");
					foreach (string key in new[] { "+", "8", "=", "OK" })
					{
						calculator.Controls.OfType<Button>().First(b => b.Text == key).PerformClick();
					}
				});
				Assert.Equal("42", Field(session.Desktop, "PersonAge"));
				Assert.Equal(42, session.Desktop.Ui(a => PrivaLiaAppClient.AppClientDataController.FormsDS.Tables["Person"].Rows[0]["Age"]));
				Assert.Equal("Night owl", Field(session.Desktop, "PersonNotes"));
				CommitFromSheetMenu(session.Desktop);
				Assert.Contains("<Age>42</Age>\n    <Notes>Night owl</Notes>", Store(session).Replace("\r", ""));

				Type(session.Desktop, "PersonNotes", "Likes Italain food");
				RightClickMenu(session.Desktop, "PersonNotes", "Spell Check");
				WaitForForm(session.Desktop, "Spell Check");
				session.Desktop.Ui(a =>
				{
					Form dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().First(f => f.Text == "Spell Check");
					Find.Field<ListBox>(dialog, "suggestionsList").SelectedItem = "Italian";
					dialog.BeginInvoke(new System.Action(Find.Field<Button>(dialog, "changeButton").PerformClick));
				});
				Assert.Equal("Spelling: The spelling check is complete.", CloseMessageBox(session.Desktop, DialogResult.OK));
				Assert.Equal("Likes Italian food", Field(session.Desktop, "PersonNotes"));
				session.Desktop.WaitFor(a => "Likes Italian food".Equals(PrivaLiaAppClient.AppClientDataController.FormsDS.GetCurrentRow("Person")["Notes"]));
				Close(session.Desktop);
			}
		}

		[Fact]
		public void AGridIsSortedExportedToExcelAndPrinted()
		{
			using (var session = Session.Start())
			{
				OpenPeople(session);
				session.Desktop.Ui(a => ((PrivaLia.AppUIWinForm.BinderPanel)Find.Form<MainForm>().MdiChildren[0]).TabControl.SelectedIndex = 1);
				RightClickMenu(session.Desktop, "GNCommonGrid", "Sort...");
				WaitForForm(session.Desktop, "Sort GNCommon");
				session.Desktop.Ui(a =>
				{
					Form dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().First(f => f.Text == "Sort GNCommon");
					Find.Field<DataGridView>(dialog, "grid").Rows.Add("Code", true);
					dialog.Controls.OfType<FlowLayoutPanel>().First().Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
				});
				session.Desktop.WaitFor(a => Drive.AnyControl<PrivaLia.AppUIWinForm.AppGrid>().Model[1, 3].Text == "INA");

				string file = Path.Combine(Path.GetTempPath(), "codes" + session.Server.Port + ".xlsx");
				MenuLater(session.Desktop, "GNCommonGrid", "Export to Excel...");
				Assert.Equal("DialogForm", WaitForForm(session.Desktop, ""));
				session.Desktop.Ui(a =>
				{
					var dialog = Find.Field<CommonDialog>(System.Windows.Forms.Application.OpenForms.Cast<Form>().First(f => f.GetType().Name == "DialogForm"), "owner");
					Find.Field<ComboBox>(dialog, "fileNameComboBox").Text = (string)a;
					Find.Field<Button>(dialog, "openSaveButton").PerformClick();
				}, file);
				session.Desktop.WaitFor(a => File.Exists((string)a), file);
				using (var workbook = new ClosedXML.Excel.XLWorkbook(file))
				{
					Assert.Equal("INA", workbook.Worksheet(1).Cell(2, 4).GetString());
				}

				MenuLater(session.Desktop, "GNCommonGrid", "Print...");
				WaitForForm(session.Desktop, "Print");
				session.Desktop.Ui(a => System.Windows.Forms.Application.OpenForms.Cast<Form>().First(f => f.Text == "Print").Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick());
				WaitForForm(session.Desktop, "Print Preview - ");
				Close(session.Desktop);
			}
		}

		[Fact]
		public void TheApplicationsButtonsAskTheUserThroughTheEnginesPromptsAndTheAnswersLandInTheRecord()
		{
			int port = CustomServer.FreePort();
			Desktop.ResetMachineState();
			using (AppServerProcess server = CustomServer.Start(port, "Server.xml", "repositoryEnabled=\"false\"", "repositoryEnabled=\"true\"",
				"Server.xml", "\"None\"", "\"Laserfiche\" ServerName=\"lf\" DatabaseName=\"Repo\" UseWindowsAuthentication=\"true\"",
				"Users/mapper.xml", "currentTaskID=\"\"", "currentTaskID=\"T-7\""))
			using (Desktop desktop = Desktop.Start("/host:127.0.0.1", "/port:" + port, "/firstuse"))
			{
				// The sample user mapper debugs expressions in the data context: New Person stops there, Abort stops it.
				Session.LogIn(desktop, "mapper", "Map2026!");
				desktop.WaitFor(a => Find.Form<MainForm>() != null && Find.Form<MainForm>().Visible, timeoutMs: 60000);
				desktop.Ui(a => Drive.OpenFromCatalog("Main/People"));
				Toolbar(desktop, "New Person");
				OnForm(desktop, "Data Context", f =>
				{
					Assert.Equal("Data Context (NewPerson)", f.Text);
					Assert.Equal("Ann Muster", Drive.Control<DataGridView>(f).Rows[0].Cells["Name"].Value);
					f.Controls.OfType<FlowLayoutPanel>().First().Controls.OfType<Button>().First(b => b.Text == "Abort").PerformClick();
				});
				desktop.WaitFor(a => !System.Windows.Forms.Application.OpenForms.Cast<Form>().Any(f => f.Text.StartsWith("Data Context")));
				Assert.Equal("Ann Muster", Field(desktop, "PersonName"));

				// Details: the attribute fields, then each one's value among the common codes; none chosen leaves the field.
				Toolbar(desktop, "Details");
				OnForm(desktop, "Set Attribute Fields of Person", f => f.AcceptButton.PerformClick());
				OnForm(desktop, "Notes of Ann Muster", f => f.AcceptButton.PerformClick());
				desktop.WaitFor(a => !System.Windows.Forms.Application.OpenForms.Cast<Form>().Any(f => f.Text == "Notes of Ann Muster"));
				Assert.Equal("Prefers e-mail", Field(desktop, "PersonNotes"));
				Toolbar(desktop, "Details");
				OnForm(desktop, "Set Attribute Fields of Person", f => f.AcceptButton.PerformClick());
				OnForm(desktop, "Notes of Ann Muster", f => { f.Controls.OfType<ComboBox>().First().SelectedItem = "Inactive"; f.AcceptButton.PerformClick(); });
				desktop.WaitFor(a => Box("PersonNotes").Text == "Inactive");

				// Birthday: under the current task, when the user agrees.
				Toolbar(desktop, "Birthday");
				Assert.Equal("Birthday: Add a year to the age of Ann Muster?", CloseMessageBox(desktop, DialogResult.Yes));
				desktop.WaitFor(a => Box("PersonNotes").Text == "Birthday noted under task T-7");
				Assert.Equal("35", Field(desktop, "PersonAge"));

				// Older: the Adults search from her age finds Carla.
				Toolbar(desktop, "Older");
				desktop.WaitFor(a => Box("PersonName").Text == "Carla Rossi");

				// Log Call: only the outcomes of calls are offered; the comments are asked next; both go to a new activity.
				Toolbar(desktop, "Log Call");
				OnForm(desktop, "Select Outcome", f => { var list = Drive.Control<ListBox>(f); Assert.Equal(2, list.Items.Count); list.SelectedIndex = 1; f.AcceptButton.PerformClick(); });
				OnForm(desktop, "Comments", f => { Drive.Control<TextBox>(f).Text = "Line busy"; Drive.Control<Button>(f, b => b.Text == "OK").PerformClick(); });
				desktop.WaitFor(a => PrivaLiaAppClient.AppClientDataController.FormsDS.GetCurrentRow("Activity") != null);
				Assert.Equal("3 NOANS Line busy", desktop.Ui(a => string.Join(" ", new[] { "PersonID", "Outcome", "Comments" }
					.Select(c => PrivaLiaAppClient.AppClientDataController.FormsDS.GetCurrentRow("Activity")[c]))));

				// With Laserfiche as the server's repository, View shows a document by its id in the Laserfiche client.
				Type(desktop, "PersonDocuments", "42");
				desktop.Ui(a => Drive.Control<Button>(PrivaLiaAppClient.GetActiveSheet(), b => b.Text == "View").PerformClick());
				Assert.Equal(42, desktop.Ui(a => new LFIMAGEENABLE80Lib.ImageEnableClass().GetSelectedItemID(1, 1)));
				Close(desktop);
			}
		}

		[Fact]
		public void AltIAddsAndAltDDeletesAfterConfirmationAndAFailedDeleteSaysSo()
		{
			using (var session = Session.Start())
			{
				OpenPeople(session);
				ClickMenu(session.Desktop, "viewParentBarItem", "Pending Data");
				Keys(session.Desktop, "PersonName", "alt+i");
				session.Desktop.WaitFor(a => Drive.Control<TextBox>(PrivaLiaAppClient.GetActiveSheet(), b => b.Name == "PersonName").Text == "");
				Assert.Equal("Added Person 4", Pending(session.Desktop));
				Type(session.Desktop, "PersonName", "Dora New");
				session.Desktop.Ui(a => PrivaLiaAppClient.AppClientDataController.CommitDataAction.Invoke());
				Assert.Contains("<Name>Dora New</Name>", Store(session));
				Assert.Equal(4, session.Desktop.Ui(a => PrivaLiaAppClient.AppClientDataController.FormsDS.Tables["Person"].Select("Name = 'Dora New'")[0]["PersonID"]));

				Keys(session.Desktop, "PersonName", "alt+d");
				Assert.Equal("Delete Record: This action will permanently delete Person", CloseMessageBox(session.Desktop, DialogResult.Yes));
				session.Desktop.WaitFor(a => !Drive.AnyControl<TextBox>(b => b.Name == "PersonName").Text.StartsWith("Dora"));
				Assert.DoesNotContain("Dora New", Store(session));

				// Carla, now current, still has an address in the store: the server refuses her deletion.
				Assert.Equal("Carla Rossi", Field(session.Desktop, "PersonName"));
				Keys(session.Desktop, "PersonName", "alt+d");
				CloseMessageBox(session.Desktop, DialogResult.Yes);
				Assert.Equal("Delete Failed: Person", CloseMessageBox(session.Desktop, DialogResult.OK));
				Assert.Equal("", Pending(session.Desktop));
				Assert.Contains("Carla Rossi", Store(session));
				Assert.Equal("Carla Rossi", Field(session.Desktop, "PersonName"));

				// A new record deleted while its Name box has the focus takes its typed name with it.
				string names = session.Desktop.Ui(a => string.Join("|", PrivaLiaAppClient.AppClientDataController.FormsDS.Tables["Person"].Select().Select(r => r["Name"])));
				Keys(session.Desktop, "PersonName", "alt+i");
				session.Desktop.WaitFor(a => Box("PersonName").Text == "");
				Xdotool(session.Desktop, "key Escape");
				Focus(session.Desktop, "PersonName");
				Xdotool(session.Desktop, "type --delay 50 \"Yuri Gagarin\"");
				Xdotool(session.Desktop, "key alt+d");
				CloseMessageBox(session.Desktop, DialogResult.Yes);
				session.Desktop.WaitFor(a => Box("PersonName").Text != "Yuri Gagarin");
				Assert.Equal(names, session.Desktop.Ui(a => string.Join("|", PrivaLiaAppClient.AppClientDataController.FormsDS.Tables["Person"].Select().Select(r => r["Name"]))));
				Assert.Equal("", Pending(session.Desktop));
				Assert.DoesNotContain("Yuri Gagarin", Store(session));
				Close(session.Desktop);
			}
		}
	}
}
