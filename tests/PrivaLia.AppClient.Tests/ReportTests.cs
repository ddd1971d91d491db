/*
 * Drives a running desktop client end to end through its UI thread. Reports run from the catalog,
 * export to five formats, and are renamed, shared and deleted; a report is printed from the
 * command line; and the toolbar buttons and documents field store, copy, clear and view documents.
 * Most helpers hand their data to the lambda as its argument a, often an object array unpacked
 * inside, and wait with desktop.WaitFor, which polls a condition. Modal dialogs are opened with
 * BeginInvoke so the Ui call can return, then Answer or AnswerFileDialog waits for the dialog form
 * and fills it in. Saved results are checked by reading the server store's XML files as text.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrivaLia.AppClient.Tests.Support;
using PrivaLia.AppEngine.DocumentManagement;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppUICommon;
using PrivaLia.AppUIWinForm;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace PrivaLia.AppClient.Tests
{
	public class ReportTests
	{
		/// <summary>Selects the catalog node of the path (as a click does) and, when asked, opens it.</summary>
		private static void Select(Desktop desktop, string path, bool open)
		{
			// Walks the path one segment at a time, matching each segment by exact node text among
			// the children of the previous match; First throws when a segment has no match. For
			// example, "Main/People/Persons" visits three levels and keeps the last node.
			desktop.Ui(a =>
			{
				object[] args = (object[])a;
				var tree = Find.Form<MainForm>().AppTreeView;
				TreeNodeAdv node = null;
				TreeNodeAdvCollection nodes = tree.Nodes;
				foreach (string part in ((string)args[0]).Split('/'))
				{
					node = nodes.Cast<TreeNodeAdv>().First(n => n.Text == part);
					nodes = node.Nodes;
				}
				// The item is made current after the node is selected and before any action runs,
				// in the order a click would follow.
				tree.SelectedNode = node;
				tree.SetCurrentApplicationItem();
				// Only when open is true is the node's action invoked; the node must implement
				// IActionable or the cast throws.
				if ((bool)args[1])
					((IActionable)node).Action.Invoke();
			}, new object[] { path, open });
		}

		/// <summary>Answers the open file dialog with the path.</summary>
		private static void AnswerFileDialog(Desktop desktop, string path)
		{
			// The file dialog's form is found only by its type name, and waiting for Visible keeps
			// the test from filling a form that is not yet shown.
			desktop.WaitFor(a => System.Windows.Forms.Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "DialogForm" && f.Visible));
			desktop.Ui(a =>
			{
				Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().First(f => f.GetType().Name == "DialogForm");
				// The dialog object comes from the form's private owner field, and its file name
				// box and open/save button from private fields, so the answer goes through the
				// dialog's own button click.
				var dialog = Find.Field<CommonDialog>(form, "owner");
				Find.Field<ComboBox>(dialog, "fileNameComboBox").Text = (string)a;
				Find.Field<Button>(dialog, "openSaveButton").PerformClick();
			}, path);
		}

		/// <summary>Runs the action later on the UI thread (it opens a modal dialog).</summary>
		private static void Later(Desktop desktop, Action action)
		{
			// BeginInvoke queues the action and returns at once, so this Ui call does not block
			// while the action's modal dialog is open; the test then answers that dialog
			// separately.
			desktop.Ui(a => { Find.Form<MainForm>().BeginInvoke((Action)a); }, action);
		}

		/// <summary>Waits for the open form of that type name and runs the answer on it.</summary>
		private static void Answer(Desktop desktop, string formType, Action<Form> answer)
		{
			// Last picks the most recently opened form of that type name when more than one is
			// open.
			desktop.WaitFor(a => System.Windows.Forms.Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == (string)a && f.Visible), formType);
			desktop.Ui(a =>
			{
				object[] args = (object[])a;
				((Action<Form>)args[1])(System.Windows.Forms.Application.OpenForms.Cast<Form>().Last(f => f.GetType().Name == (string)args[0]));
			}, new object[] { formType, answer });
		}

		/// <summary>
		/// Answers a nag prompt with Yes, ticking its dontAskAgainCheck first, as a user agreeing
		/// for good would.
		/// </summary>
		private static void Yes(Form form)
		{
			Find.Field<CheckBox>(form, "dontAskAgainCheck").Checked = true;
			form.DialogResult = DialogResult.Yes;
		}

		/// <summary>
		/// Returns a fresh folder under the temp path. Any folder of that name is first deleted
		/// with its contents, so files from an earlier run cannot satisfy the File.Exists waits
		/// below.
		/// </summary>
		private static string EmptyFolder(string name)
		{
			string folder = Path.Combine(Path.GetTempPath(), name);
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
			return Directory.CreateDirectory(folder).FullName;
		}

		/// <summary>
		/// Reads the server store's AppObjects.xml as plain text; callers check it with substring
		/// matches on attributes such as ObjectName and IsShared.
		/// </summary>
		private static string StoredReports(Session session)
		{
			return File.ReadAllText(Path.Combine(session.Server.StoreFolder, "AppObjects.xml"));
		}

		[Fact]
		public void ReportRunsFromTheCatalogExportsToEachFormatAndIsRenamedSharedAndDeleted()
		{
			string folder = EmptyFolder("PrivaLiaReportTests");
			using (var session = Session.Start())
			{
				var desktop = session.Desktop;
				// Opening the Persons node shows a binder whose Persons tab is then selected; the
				// wait below expects CurrentReport to be set once that tab is shown.
				Select(desktop, "Main/People/Persons", true);
				desktop.Ui(a =>
				{
					var tabs = ((BinderPanel)Find.Form<MainForm>().MdiChildren[0]).TabControl;
					tabs.SelectedTab = tabs.TabPages.Cast<TabPageAdv>().First(p => p.Text == "Persons");
				});
				desktop.WaitFor(a => PrivaLiaAppClient.AppClientBinderController.CurrentReport != null);
				// The report's data source is read as a DataTable, and the seeded data is expected
				// to give three rows.
				Assert.Equal(3, desktop.Ui(a => ((System.Data.DataTable)PrivaLiaAppClient.AppClientBinderController.CurrentReport.DataSource).Rows.Count));

				string[] extensions = { "pdf", "html", "rtf", "xls", "csv" };
				// format is the index into both the export drop-down and extensions, so the menu
				// items must come in the order pdf, html, rtf, xls, csv.
				for (int format = 0; format < extensions.Length; format++)
				{
					desktop.Ui(a =>
					{
						// The export button is taken to be the first item of the active sheet's
						// first ToolStrip.
						var export = (ToolStripDropDownButton)PrivaLiaAppClient.GetActiveSheet().Controls.OfType<ToolStrip>().First().Items[0];
						// The click is posted with BeginInvoke because it opens the modal save
						// dialog, which is answered next.
						Find.Form<MainForm>().BeginInvoke(new Action(export.DropDownItems[(int)a].PerformClick));
					}, format);
					// The name is typed without an extension. The wait expects the export to add
					// the format's own, so "persons" with format 0 gives persons.pdf.
					AnswerFileDialog(desktop, Path.Combine(folder, "persons"));
					desktop.WaitFor(a => File.Exists((string)a), Path.Combine(folder, "persons." + extensions[format]));
				}
				Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(folder, "persons.pdf")));
				Assert.Contains("Carla Rossi", File.ReadAllText(Path.Combine(folder, "persons.html")));

				Select(desktop, "Reports/My Reports/PersonsByAge", true);
				// The report sheet counts as ready only once it holds exactly one control.
				desktop.WaitFor(a => PrivaLiaAppClient.GetActiveSheet() is PrivaLia.AppUIWinForm.Reports.SSRSReportSheet && PrivaLiaAppClient.GetActiveSheet().Controls.Count == 1);

				// Rename Report from the node's menu, the new name typed into the node and Enter pressed.
				string renamed = desktop.Ui(a =>
				{
					Input.Click("Reports/My Reports/PersonsByAge", MouseButtons.Right);
					CatalogTests.MenuItem("Rename Report").PerformClick();
					MainForm form = Find.Form<MainForm>();
					TextBox editor = form.AppTreeView.Controls.OfType<TextBox>().First();
					editor.Text = "Ages";
					Input.Raise(editor, "KeyDown", new KeyEventArgs(Keys.Enter));
					// The result joins the MDI child's caption, the selected tab's caption and the
					// help panel's page text, so the checks below see the new name in all three
					// and the old name in none.
					return form.ActiveMdiChild.Text + " " + ((BinderPanel)form.ActiveMdiChild).TabControl.SelectedTab.Text + " "
						+ Find.Field<RichTextBox>(form.HelpPanel, "pageBox").Text;
				});
				Assert.Contains("ObjectName=\"Ages\"", StoredReports(session));
				// (?s) lets .* run across line breaks in the help page text.
				Assert.Matches("(?s)^Ages Ages .*Ages.*Sheets.*Ages", renamed);
				Assert.DoesNotContain("PersonsByAge", renamed);

				// Share acts on the current report, which is the renamed one.
				desktop.Ui(a => PrivaLiaAppClient.AppClientBinderController.ShareReportAction.Invoke());
				Assert.Contains("IsShared=\"true\"", StoredReports(session));

				// Delete is posted because it shows a confirmation box; the box's text is expected
				// to name the report in parentheses.
				desktop.Ui(a => { Find.Form<MainForm>().BeginInvoke(new Action(PrivaLiaAppClient.AppClientBinderController.DeleteReportAction.Invoke)); });
				desktop.WaitFor(a => System.Windows.Forms.Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "MessageBoxForm"));
				Assert.Contains("(Ages)", desktop.Ui(a => Drive.CloseMessageBox(DialogResult.Yes)));
				// The catalog is polled until the report's path is gone, and only then is the
				// store checked.
				desktop.WaitFor(a => !Catalog.Paths().Contains("Reports/My Reports/Ages"));
				Assert.DoesNotContain("Ages", StoredReports(session));
			}
		}
	
		[Fact]
		public void RunReportFromTheCommandLinePrintsToAFileWithoutAPrinterAndExits()
		{
			// Printing from the command line without a printer is expected to write Persons.pdf to
			// the personal folder; any earlier file is deleted so the final check sees only this
			// run's output.
			string printed = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Persons.pdf");
			File.Delete(printed);
			// A first use fetches the application assembly the report comes from.
			using (var session = Session.Start())
			{
				// The first desktop exits fully before a second one starts against the same
				// server.
				session.Desktop.Ui(a => PrivaLiaAppClient.AppClientMainFormController.ExitAction.Invoke());
				session.Desktop.WaitForExit();
				// The second desktop logs in from its arguments and runs the named report class
				// with a filter, then is given up to 60000 ms to print and exit by itself.
				using (var desktop = Desktop.Start("/host:127.0.0.1", "/port:" + session.Server.Port, "/runreport", "/username:demo",
					"/password:Demo2026!", "/reportclassname:Report_Persons", "/filter:Age >= 18"))
				{
					desktop.WaitForExit(60000);
				}
			}
			// The file is checked only after both desktops and the session have been disposed.
			Assert.StartsWith("%PDF", File.ReadAllText(printed));
		}

		[Fact]
		public void TheApplicationsButtonsAndDocumentsFieldMakeKeepViewAndCopyDocumentsAndSearchDocumentsOpensThePickedOne()
		{
			string folder = EmptyFolder("PrivaLiaDocumentTests");
			File.WriteAllText(Path.Combine(folder, "scan.txt"), "scanned");
			// The picked document opens through the shell, which here runs what it is handed: the document notes its opening.
			File.WriteAllText(Path.Combine(folder, "found.sh"), "#!/bin/sh\necho opened > " + folder + "/opened\n");
			// chmod makes the script runnable, since it is started directly rather than through a
			// shell.
			System.Diagnostics.Process.Start("chmod", "+x " + folder + "/found.sh").WaitForExit();
			int port = CustomServer.FreePort();
			using (AppServerProcess server = CustomServer.Start(port, "Server.xml", "\"None\"", "\"Docushare\""))
			using (Desktop desktop = CustomServer.StartDesktop(port))
			{
				// Documents stored by the buttons and the field are expected in the store's
				// Files/Documents folder.
				string documents = Path.Combine(server.StoreFolder, "Files", "Documents");
				// Later is needed because the search opens a modal file dialog, which
				// AnswerFileDialog then fills.
				Later(desktop, () => Drive.OpenFromCatalog("All Navigation/All Searches/_Search Documents"));
				AnswerFileDialog(desktop, Path.Combine(folder, "found.sh"));
				desktop.WaitFor(a => File.Exists((string)a), Path.Combine(folder, "opened"));

				// The application's buttons keep their document in the person's documents field: the user agrees (for good)
				// to upload; the print, the Word document and the viewer open through the shell, which opens no .pdf here.
				Select(desktop, "Main/People", true);
				DataTests.Toolbar(desktop, "Report");
				Answer(desktop, "NagMessageBox", Yes);
				// The field holds the store-relative path, while the file itself is checked in the
				// store folder.
				desktop.WaitFor(a => DataTests.Box("PersonDocuments").Text == "Documents/Report_Persons.pdf");
				Assert.True(File.Exists(Path.Combine(documents, "Report_Persons.pdf")));
				DataTests.Toolbar(desktop, "Letter");
				// The Letter expression is expected to report a failure, yet its PDF is still
				// stored as Letter1.pdf and set in the field.
				Assert.Contains("The expression Letter failed", DataTests.CloseMessageBox(desktop, DialogResult.OK));
				Assert.Equal("Documents/Letter1.pdf", DataTests.Field(desktop, "PersonDocuments"));
				Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(documents, "Letter1.pdf")));
				DataTests.Toolbar(desktop, "Word");
				Assert.Contains("The expression WordLetter failed", DataTests.CloseMessageBox(desktop, DialogResult.OK));
				// GetFilePath turns the field's value into a local path, read inside the Ui call.
				Assert.Contains("Dear Ann Muster", desktop.Ui(a => File.ReadAllText(PrivaLiaAppClient.AppClientDocumentManagementController.GetFilePath(DataTests.Box("PersonDocuments").Text))));
				DataTests.Toolbar(desktop, "Sign");
				Answer(desktop, "MessageBoxForm", f => f.DialogResult = DialogResult.OK);
				Answer(desktop, "SignatureForm", f =>
				{
					// formStrokes is a private list of strokes; adding one two-point stroke from
					// (10,10) to (90,40) gives the form something to save before OK.
					Find.Field<System.Collections.Generic.List<System.Collections.Generic.List<System.Drawing.Point>>>(f, "formStrokes")
						.Add(new System.Collections.Generic.List<System.Drawing.Point> { new System.Drawing.Point(10, 10), new System.Drawing.Point(90, 40) });
					f.DialogResult = DialogResult.OK;
				});
				// The field must both end with the signature name and be a path to a file that
				// exists.
				desktop.WaitFor(a => DataTests.Box("PersonDocuments").Text.EndsWith("AnnMusterSignature.jpg") && File.Exists(DataTests.Box("PersonDocuments").Text));
				desktop.Ui(a => Drive.ClickLater(PrivaLiaAppClient.GetActiveSheet(), "View"));
				Assert.Equal("View: Access denied", DataTests.CloseMessageBox(desktop, DialogResult.OK));

				// The documents field: the file picker, the upload prompt, the prompt to remove the local copy.
				desktop.Ui(a => Drive.ClickLater(PrivaLiaAppClient.GetActiveSheet(), "Add..."));
				AnswerFileDialog(desktop, Path.Combine(folder, "scan.txt"));
				// Two prompts follow the pick: upload, then removal of the local copy. Answering
				// Yes to both moves scan.txt out of the temp folder.
				Answer(desktop, "NagMessageBox", Yes);
				Answer(desktop, "NagMessageBox", Yes);
				desktop.WaitFor(a => !File.Exists((string)a), Path.Combine(folder, "scan.txt"));
				Assert.Equal("scanned", File.ReadAllText(Path.Combine(documents, "scan.txt")));
				Assert.Equal("Documents/scan.txt", DataTests.Field(desktop, "PersonDocuments"));

				// The folder picker takes a copy; clearing asks first.
				desktop.Ui(a => Drive.ClickLater(PrivaLiaAppClient.GetActiveSheet(), "Copy To..."));
				Answer(desktop, "DialogForm", f =>
				{
					var dialog = Find.Field<FolderBrowserDialog>(f, "owner");
					// The chosen folder is the one the scan came from, so the copy brings scan.txt
					// back there, which the next wait checks.
					dialog.SelectedPath = Path.Combine(Path.GetTempPath(), "PrivaLiaDocumentTests");
					Find.Field<Button>(dialog, "okButton").PerformClick();
				});
				desktop.WaitFor(a => File.Exists((string)a), Path.Combine(folder, "scan.txt"));
				desktop.Ui(a => Drive.ClickLater(PrivaLiaAppClient.GetActiveSheet(), "Clear"));
				Answer(desktop, "NagMessageBox", Yes);
				desktop.WaitFor(a => DataTests.Box("PersonDocuments").Text == string.Empty);

				// Without its file in the store, Copy To... says so and copies nothing.
				DataTests.Type(desktop, "PersonDocuments", "Documents/missing-scan.pdf");
				string copyTo = desktop.Ui(a => Drive.Control<Button>(PrivaLiaAppClient.GetActiveSheet(), b => b.Text == "Copy To...").Handle.ToString());
				// This click goes through the external input tool at the button's window handle
				// rather than through ClickLater.
				DataTests.Xdotool(desktop, "mousemove --window " + copyTo + " 10 10 click 1");
				Assert.Contains("The document has no file.", DataTests.CloseMessageBox(desktop, DialogResult.OK));

				// By the environment's repository the document is shown in its viewer: Stellent, Fortis (Laserfiche: DataTests).
				DataTests.Type(desktop, "PersonDocuments", "42");
				// The repository type is switched in the runtime settings between the View clicks,
				// and each click is expected to open that repository's viewer form, which is
				// closed at once.
				desktop.Ui(a => PrivaLia.Config.RuntimeSettings.DocumentManagementSettings.DocumentManagementType = PrivaLia.Utility.DocumentManagementType.Stellent);
				desktop.Ui(a => Drive.ClickLater(PrivaLiaAppClient.GetActiveSheet(), "View"));
				Answer(desktop, "StellentViewer", f => f.Close());
				desktop.Ui(a => PrivaLia.Config.RuntimeSettings.DocumentManagementSettings.DocumentManagementType = PrivaLia.Utility.DocumentManagementType.Fortis);
				desktop.Ui(a => Drive.ClickLater(PrivaLiaAppClient.GetActiveSheet(), "View"));
				Answer(desktop, "FortisViewer", f => f.Close());
				DataTests.Close(desktop);
			}
		}
	}
}
