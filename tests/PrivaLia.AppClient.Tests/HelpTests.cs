/*
 * Runs two desktop sessions. The first checks what the help, technical help and diagnostics panels
 * show for a focused field and a traced event. The second checks how each Help menu item behaves.
 * The first test puts an empty trace configuration beside the test binaries before the session
 * starts, and deletes it afterwards. The second puts a temporary folder of scripts first on PATH,
 * so that opening a link runs a script that records the link instead of launching a program. It
 * restores PATH and removes the folder in its finally block.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrivaLia.AppClient.Tests.Support;
using PrivaLia.AppClient.UI;
using PrivaLia.AppClient.UI.DiagnosticsPanel;
using PrivaLia.WinFormCore;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace PrivaLia.AppClient.Tests
{
	/// <summary>
	/// The help, technical help and diagnostics panels and the Help menu.
	/// </summary>
	public class HelpTests
	{
		[Fact]
		public void HelpTechnicalHelpAndDiagnosticsPanelsShowTheFocusedFieldAndTheTracedEvents()
		{
			// The trace configuration is in place before Session.Start, and the finally block
			// deletes it even when an assertion fails.
			string traceFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrivaLia.Desktop.trace.xml");
			File.WriteAllText(traceFile, "<TraceConfiguration />");
			try
			{
				using (var session = Session.Start())
				{
					session.Desktop.Ui(a =>
					{
						PrivaLiaAppClient.UserPrefsController.ShowTechnicalHelpPanelAction.Invoke();
						Find.Field<ToolStripMenuItem>(Find.Form<MainForm>(), "toggleDiagnosticsPanelMenuItem").PerformClick();
						Drive.OpenFromCatalog("Main/People");
					});
					string[] pages = session.Desktop.Ui(a =>
					{
						MainForm form = Find.Form<MainForm>();
						TextBox name = Drive.Control<TextBox>(form, t => t.Name == "PersonName");
						// Raising Enter, changing the text and then raising Validated mimics a
						// user typing into the field, so the trace shows the entry event and the
						// new Name.
						Input.Raise(name, "Enter", EventArgs.Empty);
						name.Text = "Ada Lovelace";
						Input.Raise(name, "Validated", EventArgs.Empty);
						// The mouse picks the last event's row in the trace tree.
						TraceTreeView trace = Find.Field<TraceTreeView>(form.DiagnosticsPanel, "traceTreeView");
						// The scan starts at x=30, y=0 and walks down one pixel at a time until
						// the point hits the last node, stopping at the tree's height if it never
						// does.
						System.Drawing.Point row = new System.Drawing.Point(30, 0);
						while (trace.PointToNode(row) != trace.Nodes[trace.Nodes.Count - 1] && row.Y < trace.Height)
						{
							row.Y++;
						}
						Input.Raise(trace, "MouseDown", new MouseEventArgs(MouseButtons.Left, 1, row.X, row.Y, 0));
						// Each panel is reduced to its Visible flag and its pageBox text, in the
						// order help, technical help, diagnostics browser.
						return new[] { form.HelpPanel, form.TechnicalHelpPanel, Find.Field<BrowserPanel>(form.DiagnosticsPanel, "browserPanel") }
							.Select(p => p.Visible + " " + Find.Field<RichTextBox>(p, "pageBox").Text).ToArray();
					});
					// The (?s) flag lets .* run across the line breaks in the page text.
					Assert.Matches("(?s)^True BoundTextBox\nPersonName.*Table Description People.*Field Description Full name", pages[0]);
					Assert.Matches("(?s)^True BoundTextBox\nPersonName.*Table Name Person.*Field Name Name", pages[1]);
					Assert.Matches(@"(?s)^True Trace Event Summary\nEvent \(Entry\): OnEntry Person\.Name \(0 rules\).*Name=Ada Lovelace", pages[2]);
				}
			}
			finally
			{
				File.Delete(traceFile);
			}
		}

		[Fact]
		public void HelpMenuShowsTheHelpPanelOpensTheSitesThroughTheShellTimesTheConnectionAndShowsAbout()
		{
			// A unique temporary folder keeps runs apart, and each URL is used as a relative path
			// under it, so the slashes in a URL create subfolders.
			string shell = Path.Combine(Path.GetTempPath(), "shell-" + Guid.NewGuid().ToString("N"));
			string[] urls =
			{
				"https://help.privalia.example/HelpHomePage.html", "https://help.privalia.example/PrivaLiaWebSite.html",
				"https://help.privalia.example/PrivaLiaSupportSite.html", "mailto:support@vendor.example", "http://www.vendor.example"
			};
			// No program opens the support site here.
			foreach (string url in urls.Where(u => !u.Contains("Support")))
			{
				// The shell finds what it is handed on the PATH: here a script that notes what it was asked to open.
				Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(shell, url)));
				// The script appends its own path ($0) to the opened file, and the final assertion
				// compares those paths with the expected ones.
				File.WriteAllText(Path.Combine(shell, url), "#!/bin/sh\necho \"$0\" >> " + shell + "/opened\n");
				// The script needs the execute bit to run, and WaitForExit makes sure chmod has
				// finished before the session starts.
				Process.Start("chmod", "+x \"" + Path.Combine(shell, url) + "\"").WaitForExit();
			}
			string path = Environment.GetEnvironmentVariable("PATH");
			// Putting the folder first makes it searched before the real PATH, which the finally
			// block puts back.
			Environment.SetEnvironmentVariable("PATH", shell + ":" + path);
			try
			{
				using (var session = Session.Start())
				{
					Desktop d = session.Desktop;
					// PrivaLia Help shows the hidden, then the auto-hidden help panel.
					Assert.Equal("False True False True", d.Ui(a =>
					{
						MainForm form = Find.Form<MainForm>();
						Find.Field<ToolStripMenuItem>(form, "toggleHelpPanelMenuItem").PerformClick();
						// Visibility is sampled after each step: the toggle hides the panel,
						// PrivaLia Help shows it, auto-hide hides it, and the three items leave it
						// shown again.
						string shown = form.IsHelpPanelVisible.ToString();
						Find.Field<ToolStripMenuItem>(form, "helpPrivaLiaBarItem").PerformClick();
						shown += " " + form.IsHelpPanelVisible;
						Find.Field<DockingManager>(form, "dockingManager").SetAutoHideMode(form.HelpPanel, true);
						shown += " " + form.IsHelpPanelVisible;
						foreach (string item in new[] { "helpPrivaLiaBarItem", "helpHomePageBarItem", "privaLiaWebSiteBarItem" })
						{
							Find.Field<ToolStripMenuItem>(form, item).PerformClick();
						}
						return shown + " " + form.IsHelpPanelVisible;
					}));
					// Activated, it stays out with the focus elsewhere, until the user clicks elsewhere.
					long tree = d.Ui(a => { Find.Form<MainForm>().AppTreeView.Focus(); return Find.Form<MainForm>().AppTreeView.Handle.ToInt64(); });
					// The pause gives any delayed hide time to happen before the panel is checked.
					System.Threading.Thread.Sleep(1500);
					Assert.True(d.Ui(a => Find.Form<MainForm>().IsHelpPanelVisible));
					// The xdotool command moves the mouse onto the tree's window, found by its
					// handle, and clicks there, and that click is what must hide the panel.
					DataTests.Xdotool(d, "mousemove --window " + tree + " 30 300 click 1");
					d.WaitFor(a => !Find.Form<MainForm>().IsHelpPanelVisible);

					// The support site fails to open: the error shows (as the error option says) and the desktop goes on.
					d.Ui(a => ToolsTests.Later(Find.Field<ToolStripMenuItem>(Find.Form<MainForm>(), "privaLiaSupportSiteBarItem").PerformClick));
					// Stripping the carriage returns lets the expected text use plain newlines.
					Assert.Equal("An unexpected error has occurred: Error Details\n\nCannot find the specified file", DataTests.CloseMessageBox(d, DialogResult.OK).Replace("\r", ""));

					Assert.Equal("Test Connection Performance", d.Ui(a => Find.Field<ToolStripMenuItem>(Find.Form<MainForm>(), "privaLiaTestConnectionPerformance").Text));
					d.Ui(a => ToolsTests.Later(Find.Field<ToolStripMenuItem>(Find.Form<MainForm>(), "privaLiaTestConnectionPerformance").PerformClick));
					d.WaitFor(a => Find.Form<TestConnectionPerformance>() != null && Find.Field<Button>(Find.Form<TestConnectionPerformance>(), "buttonTest").Enabled);
					// Each of the three timing labels must read as a whole number of milliseconds.
					Assert.Matches(@"^\d+ mSec \d+ mSec \d+ mSec$", d.Ui(a => string.Join(" ", new[] { "One", "Two", "Three" }
						.Select(n => Find.Field<Label>(Find.Form<TestConnectionPerformance>(), "labelTimeSpanTest" + n).Text))));
					d.Ui(a => Find.Form<TestConnectionPerformance>().Close());

					d.Ui(a => ToolsTests.Later(Find.Field<ToolStripMenuItem>(Find.Form<MainForm>(), "aboutPrivaLiaBarItem").PerformClick));
					d.WaitFor(a => Find.Form<AboutDialog>() != null);
					string about = d.Ui(a =>
					{
						AboutDialog dialog = Find.Form<AboutDialog>();
						foreach (LinkLabel link in new[] { "emailLinkLbl", "webLinkLbl" }.Select(n => Find.Field<LinkLabel>(dialog, n)))
						{
							// Both links are clicked, so their targets reach the shell and are
							// recorded in the opened file.
							Input.Raise(link, "LinkClicked", new LinkLabelLinkClickedEventArgs(link.Links[0]));
						}
						Find.Field<Button>(dialog, "okButton").PerformClick();
						return Find.Field<Label>(dialog, "versionsLbl").Text + "|" + Find.Field<Label>(dialog, "dllUpdatedLbl").Text + "|" + Find.Field<Label>(dialog, "NonReleaseMessageLabel").Text;
					});
					// The last label must be empty, and the text before it must end with DEMO and
					// this session's server address and port.
					Assert.Matches(@"(?s)^Desktop version: \d+\.\d+\.\d+\|.*\rDEMO \(127\.0\.0\.1:" + session.Server.Port + @"\)\|$", about);
					d.WaitFor(a => Find.Form<AboutDialog>() == null);
				}
				// Both sides are sorted, so the order of opening does not matter, and the support
				// URL is left out because no script was written for it.
				Assert.Equal(urls.Where(u => !u.Contains("Support")).Select(u => Path.Combine(shell, u)).OrderBy(u => u), File.ReadAllLines(Path.Combine(shell, "opened")).OrderBy(u => u));
			}
			finally
			{
				Environment.SetEnvironmentVariable("PATH", path);
				Directory.Delete(shell, true);
			}
		}
	}
}
