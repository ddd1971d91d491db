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
				tree.SelectedNode = node;
				tree.SetCurrentApplicationItem();
				if ((bool)args[1])
					((IActionable)node).Action.Invoke();
			}, new object[] { path, open });
		}

		/// <summary>Answers the open file dialog with the path.</summary>
		private static void AnswerFileDialog(Desktop desktop, string path)
		{
			desktop.WaitFor(a => System.Windows.Forms.Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "DialogForm" && f.Visible));
			desktop.Ui(a =>
			{
				Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().First(f => f.GetType().Name == "DialogForm");
				var dialog = Find.Field<CommonDialog>(form, "owner");
				Find.Field<ComboBox>(dialog, "fileNameComboBox").Text = (string)a;
				Find.Field<Button>(dialog, "openSaveButton").PerformClick();
			}, path);
		}

		/// <summary>Runs the action later on the UI thread (it opens a modal dialog).</summary>
		private static void Later(Desktop desktop, Action action)
		{
			desktop.Ui(a => { Find.Form<MainForm>().BeginInvoke((Action)a); }, action);
		}

		/// <summary>Waits for the open form of that type name and runs the answer on it.</summary>
		private static void Answer(Desktop desktop, string formType, Action<Form> answer)
		{
			desktop.WaitFor(a => System.Windows.Forms.Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == (string)a && f.Visible), formType);
			desktop.Ui(a =>
			{
				object[] args = (object[])a;
				((Action<Form>)args[1])(System.Windows.Forms.Application.OpenForms.Cast<Form>().Last(f => f.GetType().Name == (string)args[0]));
			}, new object[] { formType, answer });
		}

		private static void Yes(Form form)
		{
			Find.Field<CheckBox>(form, "dontAskAgainCheck").Checked = true;
			form.DialogResult = DialogResult.Yes;
		}

		private static string EmptyFolder(string name)
		{
			string folder = Path.Combine(Path.GetTempPath(), name);
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
			return Directory.CreateDirectory(folder).FullName;
		}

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
				Select(desktop, "Main/People/Persons", true);
				desktop.Ui(a =>
				{
					var tabs = ((BinderPanel)Find.Form<MainForm>().MdiChildren[0]).TabControl;
					tabs.SelectedTab = tabs.TabPages.Cast<TabPageAdv>().First(p => p.Text == "Persons");
				});
				desktop.WaitFor(a => PrivaLiaAppClient.AppClientBinderController.CurrentReport != null);
				Assert.Equal(3, desktop.Ui(a => ((System.Data.DataTable)PrivaLiaAppClient.AppClientBinderController.CurrentReport.DataSource).Rows.Count));

				string[] extensions = { "pdf", "html", "rtf", "xls", "csv" };
				for (int format = 0; format < extensions.Length; format++)
				{
					desktop.Ui(a =>
					{
						var export = (ToolStripDropDownButton)PrivaLiaAppClient.GetActiveSheet().Controls.OfType<ToolStrip>().First().Items[0];
						Find.Form<MainForm>().BeginInvoke(new Action(export.DropDownItems[(int)a].PerformClick));
					}, format);
					AnswerFileDialog(desktop, Path.Combine(folder, "persons"));
					desktop.WaitFor(a => File.Exists((string)a), Path.Combine(folder, "persons." + extensions[format]));
				}
				Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(folder, "persons.pdf")));
				Assert.Contains("Carla Rossi", File.ReadAllText(Path.Combine(folder, "persons.html")));

				Select(desktop, "Reports/My Reports/PersonsByAge", true);
				desktop.WaitFor(a => PrivaLiaAppClient.GetActiveSheet() is PrivaLia.AppUIWinForm.Reports.SSRSReportSheet && PrivaLiaAppClient.GetActiveSheet().Controls.Count == 1);

				desktop.Ui(a =>
				{
					PrivaLiaAppClient.AppClientBinderController.RenameReportAction.Invoke();
					var tree = Find.Form<MainForm>().AppTreeView;
					tree.Controls.OfType<TextBox>().First().Text = "Ages";
					typeof(TreeViewAdv).GetMethod("EndEdit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(tree, new object[] { true });
				});
				Assert.Contains("ObjectName=\"Ages\"", StoredReports(session));
				Assert.Equal("Ages", desktop.Ui(a => Find.Form<MainForm>().ActiveMdiChild.Text));

				desktop.Ui(a => PrivaLiaAppClient.AppClientBinderController.ShareReportAction.Invoke());
				Assert.Contains("IsShared=\"true\"", StoredReports(session));

				desktop.Ui(a => { Find.Form<MainForm>().BeginInvoke(new Action(PrivaLiaAppClient.AppClientBinderController.DeleteReportAction.Invoke)); });
				desktop.WaitFor(a => System.Windows.Forms.Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "MessageBoxForm"));
				Assert.Contains("(Ages)", desktop.Ui(a => Drive.CloseMessageBox(DialogResult.Yes)));
				desktop.WaitFor(a => !Catalog.Paths().Contains("Reports/My Reports/Ages"));
				Assert.DoesNotContain("Ages", StoredReports(session));
			}
		}
	
		[Fact]
		public void RunReportFromTheCommandLinePrintsToAFileWithoutAPrinterAndExits()
		{
			string printed = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Persons.pdf");
			File.Delete(printed);
			// A first use fetches the application assembly the report comes from.
			using (var session = Session.Start())
			{
				session.Desktop.Ui(a => PrivaLiaAppClient.AppClientMainFormController.ExitAction.Invoke());
				session.Desktop.WaitForExit();
				using (var desktop = Desktop.Start("/host:127.0.0.1", "/port:" + session.Server.Port, "/runreport", "/username:demo",
					"/password:Demo2026!", "/reportclassname:Report_Persons", "/filter:Age >= 18"))
				{
					desktop.WaitForExit(60000);
				}
			}
			Assert.StartsWith("%PDF", File.ReadAllText(printed));
		}

		[Fact]
		public void DocumentsAreGeneratedStreamedSignedViewedUploadedClearedAndCopied()
		{
			string folder = EmptyFolder("PrivaLiaDocumentTests");
			File.WriteAllText(Path.Combine(folder, "scan.txt"), "scanned");
			using (var session = Session.Start())
			{
				var desktop = session.Desktop;
				string documents = Path.Combine(session.Server.StoreFolder, "Files", "Documents");
				Select(desktop, "Main/People", true);
				desktop.WaitFor(a => PrivaLiaAppClient.GetActiveSheet() is Sheet);

				// PDF from a report: the user agrees (for good) to upload it; the record keeps its path.
				Later(desktop, () => CVEngine.Instance.DocumentManagementHelper.GeneratePDFFromReport(((Sheet)PrivaLiaAppClient.GetActiveSheet()).SheetContext,
					"Report_Persons", ReportPrintMode.SaveOnly, "Person", "Notes", null, null));
				Answer(desktop, "NagMessageBox", Yes);
				desktop.WaitFor(a => File.Exists((string)a), Path.Combine(documents, "Report_Persons.pdf"));
				Assert.Equal("Documents/Report_Persons.pdf", desktop.Ui(a => ((Sheet)PrivaLiaAppClient.GetActiveSheet()).SheetContext.DBGetStr("Person", "Notes")));

				// PDF from RTF, RTF printed as text, a Word document streamed (no program opens files on this machine).
				string letter = desktop.Ui(a =>
				{
					var context = ((Sheet)PrivaLiaAppClient.GetActiveSheet()).SheetContext;
					var helper = CVEngine.Instance.DocumentManagementHelper;
					context.DBSet("Person", "Notes", @"{\rtf1\ansi Dear reader,\par thank you.\par}");
					helper.GeneratePDFFromRTF(context, "Letter", "Person", "Notes", ReportPrintMode.SaveOnly, null, null, null, null);
					Action<Action> launching = launch =>
					{
						try
						{
							launch();
						}
						catch (System.ComponentModel.Win32Exception)
						{
						}
					};
					launching(() => helper.PrintRTFAsText(context, "Printed", "Person", "Notes", null));
					launching(() => helper.StreamFile(context, StreamingFileType.WordDoc, "PersonLetter.rtf", "Person", "PersonID = 1"));
					return File.ReadAllText(PrivaLiaAppClient.AppClientDocumentManagementController.GetFilePath("PersonLetter.rtf")) + File.Exists(PrivaLiaAppClient.AppClientDocumentManagementController.GetFilePath("Printed.pdf"));
				});
				Assert.True(File.Exists(Path.Combine(documents, "Letter.pdf")));
				Assert.Contains("Dear Ann Muster", letter);
				Assert.EndsWith("True", letter);

				// The signature pad: the prompt, then a stroke signed and saved as an image.
				Later(desktop, () => ((ICVDocumentManagementHelper)PrivaLiaAppClient.AppClientDocumentManagementController).GetSignature(0, 0, true, "Ann's sig", true, "Sign, please"));
				Answer(desktop, "MessageBoxForm", f => f.DialogResult = DialogResult.OK);
				Answer(desktop, "SignatureForm", f =>
				{
					Find.Field<System.Collections.Generic.List<System.Collections.Generic.List<System.Drawing.Point>>>(f, "formStrokes")
						.Add(new System.Collections.Generic.List<System.Drawing.Point> { new System.Drawing.Point(10, 10), new System.Drawing.Point(90, 40) });
					f.DialogResult = DialogResult.OK;
				});
				desktop.WaitFor(a => File.Exists(CVEngine.Instance.Cache.GetCacheItemPath(PrivaLia.AppEngine.Runtime.Cache.CacheItemType.HelpImage, "Annssig.jpg")));

				// The viewers.
				Later(desktop, () => PrivaLiaAppClient.AppClientDocumentManagementController.ViewDocument(new DocumentFortis { DocFilePath = "/nowhere.tif" }));
				Answer(desktop, "FortisViewer", f => f.Close());
				Later(desktop, () => PrivaLiaAppClient.AppClientDocumentManagementController.ViewDocument(new DocumentStellent { ID = "42" }));
				Answer(desktop, "StellentViewer", f => f.Close());
				Later(desktop, () => PrivaLiaAppClient.AppClientDocumentManagementController.ViewDocument(new DocumentStellent { ID = "42", DefinedSearch = "ByRecord" }));
				Answer(desktop, "MessageBoxForm", f => f.DialogResult = DialogResult.OK);
				Assert.Equal(42, desktop.Ui(a =>
				{
					PrivaLia.Config.RuntimeSettings.DocumentManagementSettings = new PrivaLia.AppSpec.Settings.LaserficheSettings { DatabaseName = "Repo", ServerName = "lf", UseWindowsAuthentication = true };
					PrivaLiaAppClient.AppClientDocumentManagementController.ViewDocument(new DocumentCV { ID = "42" });
					return new LFIMAGEENABLE80Lib.ImageEnableClass().GetSelectedItemID(1, 1);
				}));

				// Upload: the file picker, the upload prompt, the prompt to remove the local copy.
				Later(desktop, () => PrivaLiaAppClient.AppClientDocumentManagementController.AddDocuments(Path.Combine(Path.GetTempPath(), "PrivaLiaDocumentTests"), true));
				AnswerFileDialog(desktop, Path.Combine(folder, "scan.txt"));
				Answer(desktop, "NagMessageBox", Yes);
				Answer(desktop, "NagMessageBox", Yes);
				desktop.WaitFor(a => !File.Exists((string)a), Path.Combine(folder, "scan.txt"));
				Assert.Equal("scanned", File.ReadAllText(Path.Combine(documents, "scan.txt")));

				// Clearing asks first; the folder picker takes a copy of a stored document.
				Later(desktop, () => PrivaLiaAppClient.AppClientDocumentManagementController.ClearDocument(((Sheet)PrivaLiaAppClient.GetActiveSheet()).SheetContext, "Person", "Notes"));
				Answer(desktop, "NagMessageBox", Yes);
				desktop.WaitFor(a => ((Sheet)PrivaLiaAppClient.GetActiveSheet()).SheetContext.DBGetStr("Person", "Notes") == string.Empty);
				Later(desktop, () => PrivaLiaAppClient.AppClientDocumentManagementController.CopyDocumentTo("Documents/scan.txt", Path.Combine(Path.GetTempPath(), "PrivaLiaDocumentTests")));
				Answer(desktop, "DialogForm", f => Find.Field<Button>(Find.Field<CommonDialog>(f, "owner"), "okButton").PerformClick());
				desktop.WaitFor(a => File.Exists((string)a), Path.Combine(folder, "scan.txt"));
			}
		}
	}
}
