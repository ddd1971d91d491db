/*
 * Runs the desktop client as a separate process and checks how its startup switches, its stored
 * configuration and its first-use steps decide what it does. Each test first clears machine state,
 * either with Desktop.ResetMachineState or with StartServer, and starts any server a login needs
 * before it starts the desktop. It then inspects the desktop through Ui and WaitFor delegates that
 * run inside that process. CloseMessageBox waits for the next message box, closes it and returns
 * "title: text", so one assertion can match both parts. Server reads the host and port behind the
 * login form and disposes the desktop.
 */
using System;
using System.IO;
using System.Windows.Forms;
using PrivaLia.AppClient.Instrumentation;
using PrivaLia.AppClient.Tests.Support;
using PrivaLia.AppClient.UI;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppUIWinForm;
using PrivaLia.WinFormCore;
using Xunit;

namespace PrivaLia.AppClient.Tests
{
	public class StartupTests
	{
		/// <summary>
		/// The path sits under common application data, in a folder named from the base directory
		/// with '/' trimmed from both ends and lower-cased. Tests read this file to see what
		/// /updateconfig and first use stored.
		/// </summary>
		private static readonly string UserConfig = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
			AppDomain.CurrentDomain.BaseDirectory.Trim('/').ToLower(), "user.config");

		/// <summary>
		/// The application assembly lives next to the test binaries. Deleting it makes first use
		/// either fetch it from the server or fail.
		/// </summary>
		private static readonly string ApplicationDll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrivaLia.Application.dll");

		[Fact]
		public void UpdateConfigWritesTheDefaultServerAndExits()
		{
			// Clears any earlier config so that only the command line supplies host and port.
			Desktop.ResetMachineState();
			// With /updateconfig:1 the desktop only stores /host and /port as defaults and exits.
			// Waiting for the exit makes sure the file is complete before it is read.
			using (var desktop = Desktop.Start("/updateconfig:1", "/host:apphost", "/port:9123"))
			{
				desktop.WaitForExit();
			}
			string config = File.ReadAllText(UserConfig);
			Assert.Contains("key=\"defaultHost\" value=\"apphost\"", config);
			Assert.Contains("key=\"defaultPort\" value=\"9123\"", config);
		}

		[Fact]
		public void TheServerComesFromTheCommandLineTheConfigTheApplicationAssemblyOrTheDialog()
		{
			// With no stored config and no application assembly, startup can only fall back to the
			// host and port dialog.
			Desktop.ResetMachineState();
			File.Delete(ApplicationDll);
			using (var server = AppServerProcess.Start())
			{
				using (var desktop = Desktop.Start())
				{
					desktop.WaitFor(a => Find.Form<HostAndPortDialog>() != null);
					// Cancelling the dialog leaves no server, so the desktop reports that it
					// cannot launch and exits on its own.
					desktop.Ui(a => Find.Field<HorizontalDlgControlPanel>(Find.Form<HostAndPortDialog>(), "dlgControlPanel").CancelButton.PerformClick());
					Assert.Contains("Application unable to launch", CloseMessageBox(desktop));
					desktop.WaitForExit();
				}
				using (var desktop = Desktop.Start("/firstuse"))
				{
					desktop.WaitFor(a => Find.Form<HostAndPortDialog>() != null);
					desktop.Ui(a =>
					{
						HostAndPortDialog dialog = Find.Form<HostAndPortDialog>();
						Find.Field<TextBox>(dialog, "hostNameEdit").Text = "127.0.0.1";
						Find.Field<TextBox>(dialog, "portNumberEdit").Text = a.ToString();
						Find.Field<HorizontalDlgControlPanel>(dialog, "dlgControlPanel").OKButton.PerformClick();
					}, server.Port);
					Session.LogIn(desktop, "demo", "Demo2026!");
					// The longer timeout covers first use, which fetches the application assembly
					// before the main form shows.
					desktop.WaitFor(a => Find.Form<MainForm>() != null && Find.Form<MainForm>().Visible, timeoutMs: 60000);
				}
				// A plain start now takes the host and port stored by the dialog.
				Assert.Equal("127.0.0.1:" + server.Port, Server(Desktop.Start()));
				// Command-line switches win over the stored config.
				Assert.Equal("localhost:1", Server(Desktop.Start("/host:localhost", "/port:1")));
				Desktop.ResetMachineState();
				// Once state is reset again, the desktop resolves localhost:9500 without switches
				// or config. The next line checks that it also wrote 9500 back as the default
				// port.
				Assert.Equal("localhost:9500", Server(Desktop.Start()));
				Assert.Contains("key=\"defaultPort\" value=\"9500\"", File.ReadAllText(UserConfig));
			}
		}

		[Fact]
		public void FirstUseFetchesTheApplicationAssemblyAndWithoutOneMissingDllsShows()
		{
			File.Delete(ApplicationDll);
			// StartServer(null, null) copies the store unchanged, and that copy has no application
			// assemblies, so first use has nothing to fetch.
			using (var server = StartServer(null, null))
			using (var desktop = Desktop.Start("/host:127.0.0.1", "/port:" + server.Port, "/firstuse"))
			{
				Session.LogIn(desktop, "demo", "Demo2026!");
				Assert.Contains("Missing DLLs", CloseMessageBox(desktop));
				desktop.WaitForExit();
			}
			// A normal session's first use fetches the assembly again; the file check runs while
			// that session is open.
			using (Session.Start())
			{
				Assert.True(File.Exists(ApplicationDll));
			}
		}

		[Fact]
		public void DbgCmdLineShowsTheArgumentsAndPromptLogonAsksForThePasswordOfAnLdapServer()
		{
			// Flipping ldapEnabled in Server.xml makes the server report LDAP logons.
			using (var server = StartServer("ldapEnabled=\"false\"", "ldapEnabled=\"true\""))
			using (var desktop = Desktop.Start("/host:127.0.0.1", "/port:" + server.Port, "/dbgcmdline", "/promptlogon"))
			{
				// /dbgcmdline puts each argument on its own line, each ending in "\n", in a box
				// titled "Command Line". CloseMessageBox then prefixes that title and ": ".
				Assert.Equal("Command Line: /host:127.0.0.1\n/port:" + server.Port + "\n/dbgcmdline\n/promptlogon\n", CloseMessageBox(desktop));
				desktop.WaitFor(a => Find.Form<LoginForm>() != null);
				// /promptlogon stops at the login form with the password field shown and the
				// progress bar still at zero, so no logon has started.
				Assert.True(desktop.Ui(a => Find.Field<TextBox>(Find.Form<LoginForm>(), "passwordEdit").Visible &&
					Find.Field<Syncfusion.Windows.Forms.Tools.ProgressBarAdv>(Find.Form<LoginForm>(), "progressBarAdv").Value == 0));
			}
		}

		[Fact]
		public void ASecondDesktopOnTheSameCacheIsRefused()
		{
			using (var session = Session.Start())
			using (var second = Desktop.Start("/host:127.0.0.1", "/port:" + session.Server.Port))
			{
				Session.LogIn(second, "demo", "Demo2026!");
				Assert.Contains("Only one desktop", CloseMessageBox(second));
				second.WaitForExit();
			}
		}

		[Fact]
		public void ANewerDesktopOnTheServerIsDownloadedAndHandedToMsiexec()
		{
			// Changing the version in Server.xml from 1.0.0 to 9.0.0 makes the server advertise a
			// newer desktop than this one.
			using (var server = StartServer("version=\"1.0.0\"", "version=\"9.0.0\""))
			{
				// While the server has no installer the download fails: the dialog says so and this desktop starts.
				using (var desktop = Desktop.Start("/host:127.0.0.1", "/port:" + server.Port))
				{
					Session.LogIn(desktop, "demo", "Demo2026!");
					desktop.WaitFor(a => Find.Form<DownloadDesktopDialog>() != null);
					desktop.Ui(a => Find.Field<Button>(Find.Form<DownloadDesktopDialog>(), "proceedBtn").PerformClick());
					Assert.StartsWith("PrivaLia Updates: ", CloseMessageBox(desktop));
					desktop.WaitFor(a => Find.Form<MainForm>() != null && Find.Form<MainForm>().Visible, timeoutMs: 60000);
				}
				using (var desktop = Desktop.Start("/host:127.0.0.1", "/port:" + server.Port))
				{
					// The installer file must be in the store's Installers folder before login so
					// that this download succeeds.
					Directory.CreateDirectory(Path.Combine(server.StoreFolder, "Installers"));
					File.WriteAllText(Path.Combine(server.StoreFolder, "Installers", "PrivaLiaDesktopSetup.msi"), "setup");
					Session.LogIn(desktop, "demo", "Demo2026!");
					desktop.WaitFor(a => Find.Form<DownloadDesktopDialog>() != null);
					desktop.Ui(a => Find.Field<Button>(Find.Form<DownloadDesktopDialog>(), "proceedBtn").PerformClick());
					// The install button only appears once the download has finished.
					desktop.WaitFor(a => Find.Field<Button>(Find.Form<DownloadDesktopDialog>(), "installBtn").Visible);
					// The path is built inside the desktop process because the download lands in
					// the Install folder under that process's startup path.
					string installer = desktop.Ui(a => Path.Combine(System.Windows.Forms.Application.StartupPath, "Install", "PrivaLiaDesktopSetup.msi"));
					Assert.Equal("setup", File.ReadAllText(installer));
					desktop.Ui(a => Find.Field<Button>(Find.Form<DownloadDesktopDialog>(), "installBtn").PerformClick());
					desktop.WaitFor(a => Find.Form<FatalExceptionForm>() != null);
					// No msiexec here: starting it fails, and the failure shows.
					Assert.Contains("Process.Start", desktop.Ui(a => Find.Field<TextBox>(Find.Form<FatalExceptionForm>(), "stackTraceTextBox").Text));
					desktop.Ui(a => Find.Field<Button>(Find.Form<FatalExceptionForm>(), "okButton").PerformClick());
					desktop.WaitForExit();
					// Removes the downloaded installer so that later tests start without it.
					Directory.Delete(Path.GetDirectoryName(installer), true);
				}
			}
		}

		[Fact]
		public void ANonReleaseNoticeAndTheAboutDialogFollowTheRevision()
		{
			// The revision of the client assembly's version decides whether the build counts as
			// non-release. A nonzero revision expects the notice and a non-empty message on the
			// About dialog.
			Version version = typeof(PrivaLiaAppClient).Assembly.GetName().Version;
			using (var session = Session.Start())
			{
				Assert.Equal(version.Revision != 0, session.Desktop.Ui(a => Find.Form<NonReleaseVersion>() != null));
				// BeginInvoke queues the About action so that the dialog it opens does not block
				// this Ui call.
				session.Desktop.Ui(a => { Find.Form<MainForm>().BeginInvoke(new Action(PrivaLiaAppClient.AppClientMainFormController.HelpAboutPrivaLiaAction.Invoke)); });
				session.Desktop.WaitFor(a => Find.Form<AboutDialog>() != null);
				string[] about = session.Desktop.Ui(a =>
				{
					AboutDialog dialog = Find.Form<AboutDialog>();
					dialog.Close();
					// The labels are read from the dialog's fields after Close, which still hold
					// their text.
					return new[] { Find.Field<Label>(dialog, "versionsLbl").Text, Find.Field<Label>(dialog, "NonReleaseMessageLabel").Text };
				});
				Assert.Equal("Desktop version: " + version.ToString(3), about[0]);
				Assert.Equal(version.Revision != 0, about[1].Length > 0);

				// The notice a non-release build shows at login (on its own thread) has its labels on the screen.
				session.Desktop.Ui(a => new System.Threading.Thread(() => new NonReleaseVersion().ShowDialog()).Start());
				session.Desktop.WaitFor(a =>
				{
					NonReleaseVersion notice = Find.Form<NonReleaseVersion>();
					if (notice == null || !notice.Visible)
					{
						return false;
					}
					// Copies the notice's screen area into a bitmap to prove its labels are
					// actually drawn, not merely present as controls.
					System.Drawing.Rectangle bounds = notice.Bounds;
					using (System.Drawing.Bitmap shot = new System.Drawing.Bitmap(bounds.Width, bounds.Height))
					{
						System.Drawing.Graphics.FromImage(shot).CopyFromScreen(bounds.Location, System.Drawing.Point.Empty, bounds.Size);
						int dark = 0;
						// Walks the pixels row by row with x = i % width and y = i / width; with
						// width 300, i = 301 gives pixel (1, 1).
						for (int i = 0; i < shot.Width * shot.Height; i++)
						{
							dark += shot.GetPixel(i % shot.Width, i / shot.Width).GetBrightness() < 0.3 ? 1 : 0;
						}
						// More than 50 pixels below brightness 0.3 counts as drawn text. A blank
						// or unpainted notice returns false and the poll retries until the 8000 ms
						// timeout.
						return dark > 50;
					}
				}, timeoutMs: 8000);
				// The session must not be disposed while the notice is still open, so this waits
				// until it is gone.
				session.Desktop.WaitFor(a => Find.Form<NonReleaseVersion>() == null);
			}
		}

		[Fact]
		public void TheCommandLineOpensASheetOnARecordAndActivateHandsThatToTheRunningDesktop()
		{
			// The switches pick the binder, the sheet, the table, the field and the value of the
			// record to show. Shown reports them as binder/sheet/first-field text.
			using (var session = Session.Start("/binder:People", "/sheet:Person", "/table:Person", "/field:Name", "/fieldvalue:Ben Meier"))
			{
				session.Desktop.WaitFor(a => Shown() == "People/Person/Ben Meier");
				// /activate hands its target to the desktop that is already running and then
				// exits. Only the first desktop's view changes.
				using (var second = Desktop.Start("/activate", "/binder:People", "/sheet:Common", "/table:GNCommon", "/field:Code", "/fieldvalue:CH"))
				{
					second.WaitForExit();
				}
				session.Desktop.WaitFor(a => Shown() == "People/Common/CH");
			}
		}

		[Fact]
		public void RunTestsWithoutTheTestHarnessReportsTheFailureAndGoesOn()
		{
			Desktop.ResetMachineState();
			using (var server = AppServerProcess.Start())
			using (var desktop = Desktop.Start("/host:127.0.0.1", "/port:" + server.Port, "/firstuse", "/runtests"))
			{
				Session.LogIn(desktop, "demo", "Demo2026!");
				Assert.Contains("Unable to load the PrivaLia.TestHarness assembly", CloseMessageBox(desktop));
				desktop.WaitFor(a => Find.Form<MainForm>() != null && Find.Form<MainForm>().Visible);
			}
		}

		[Fact]
		public void ErrorsAreShownOrNotifiedAsTheOptionsSayAndAFatalOneShowsTheUnhandledExceptionForm()
		{
			using (var session = Session.Start())
			{
				// Error actions 1 and 2 both show a message box. The notifications file later
				// holds only "Failure 2", so only action 2 sends the error to the server.
				foreach (int action in new[] { 1, 2 })
				{
					session.Desktop.Ui(a =>
					{
						PrivaLiaAppClient.UserPrefsController.ChangeApplicationErrorAction.Invoke(a);
						// The error is queued with BeginInvoke so that its message box does not
						// block this Ui call. The action number is passed in as a.
						Find.Form<MainForm>().BeginInvoke(new Action<string>(AppClientInstrumentor.AppClientMessages.Error), "Failure " + a);
					}, action);
					Assert.Contains("Failure " + action, CloseMessageBox(session.Desktop));
					// An error raised while the last one is still being handled is dropped: the next one waits until it is done.
					session.Desktop.WaitFor(a => !Find.Field<bool>(typeof(PrivaLiaAppClient), "handlingError"));
				}
				string notifications = Path.Combine(session.Server.StoreFolder, "Notifications.xml");
				// The notifications file is written after the message box closes, so this polls
				// for it; its path is passed to the delegate as a.
				session.Desktop.WaitFor(a => File.Exists((string)a) && File.ReadAllText((string)a).Contains("Failure 2"), notifications);
				Assert.DoesNotContain("Failure 1", File.ReadAllText(notifications));
				// Action 2 also puts the user name and the error text on the clipboard.
				string clipboard = session.Desktop.Ui(a => Clipboard.GetText());
				Assert.Contains("PrivaLia User: demo", clipboard);
				Assert.Contains("Error: Failure 2", clipboard);

				// With the server gone, saving the user's settings at exit fails.
				session.Server.Dispose();
				// Error action 0 then exit: with the server disposed, saving settings fails, and
				// that failure reaches the fatal exception form.
				session.Desktop.Ui(a =>
				{
					PrivaLiaAppClient.UserPrefsController.ChangeApplicationErrorAction.Invoke(0);
					PrivaLiaAppClient.AppClientMainFormController.ExitAction.Invoke();
				});
				session.Desktop.WaitFor(a => Find.Form<FatalExceptionForm>() != null);
				string[] shown = session.Desktop.Ui(a =>
				{
					FatalExceptionForm form = Find.Form<FatalExceptionForm>();
					Find.Field<Button>(form, "clipboardButton").PerformClick();
					Find.Field<Button>(form, "okButton").PerformClick();
					return new[] { Find.Field<TextBox>(form, "errorMessageTextBox").Text, Clipboard.GetText() };
				});
				// The copied text must begin with the message the form shows and also carry the
				// stack trace, which names Main.
				Assert.StartsWith(shown[0], shown[1]);
				Assert.Contains("PrivaLiaAppClient.Main", shown[1]);
				session.Desktop.WaitForExit();
			}
		}

		/// <summary>The current binder, the active sheet and the text of its first field; used inside Ui delegates.</summary>
		private static string Shown()
		{
			SheetBase sheet = PrivaLiaAppClient.GetActiveSheet();
			// Returns null until a sheet is active, so a WaitFor poll keeps returning false
			// instead of throwing.
			return sheet == null ? null : PrivaLiaAppClient.AppClientBinderController.CurrentBinder.Name + "/" + sheet.Name + "/" + sheet.Controls[1].Text;
		}

		/// <summary>
		/// A server over a copy of the sample store with the replacement made in Server.xml (and no application assemblies);
		/// the machine state is reset first.
		/// </summary>
		private static AppServerProcess StartServer(string find, string replace)
		{
			Desktop.ResetMachineState();
			int port;
			string folder;
			// The sample server is started only to learn its port and store folder. Reusing that
			// port lets the restarted server be reached at the same address.
			using (var sample = AppServerProcess.Start())
			{
				port = sample.Port;
				folder = sample.StoreFolder + "-data";
				// Removes a copy left by an earlier run so that Directory.Move does not fail on an
				// existing target.
				if (Directory.Exists(folder))
				{
					Directory.Delete(folder, true);
				}
				Directory.Move(sample.StoreFolder, folder);
			}
			string serverXml = Path.Combine(folder, "Server.xml");
			// A null find leaves Server.xml unchanged.
			if (find != null)
			{
				File.WriteAllText(serverXml, File.ReadAllText(serverXml).Replace(find, replace));
			}
			return AppServerProcess.Start(port, folder);
		}

		/// <summary>The server the desktop's login form is for; the desktop is then closed.</summary>
		private static string Server(Desktop desktop)
		{
			// The using disposes the desktop once the address has been read, so callers pass in a
			// freshly started one.
			using (desktop)
			{
				desktop.WaitFor(a => Find.Form<LoginForm>() != null);
				// Reads the connection manager inside the desktop process, which connects to the
				// "host:port" the login form will use.
				return desktop.Ui(a => CVEngine.Instance.ConnectionManager.HostName + ":" + CVEngine.Instance.ConnectionManager.Port);
			}
		}

		/// <summary>The open message box; used inside Ui delegates.</summary>
		private static Form MessageBoxForm()
		{
			foreach (Form form in System.Windows.Forms.Application.OpenForms)
			{
				// The message box form type is matched by its name only. The method returns null
				// when none is open, which keeps WaitFor polling.
				if (form.GetType().Name == "MessageBoxForm")
				{
					return form;
				}
			}
			return null;
		}

		/// <summary>Waits for a message box, closes it and returns its title and text.</summary>
		private static string CloseMessageBox(Desktop desktop)
		{
			desktop.WaitFor(a => MessageBoxForm() != null);
			return desktop.Ui(a =>
			{
				Form form = MessageBoxForm();
				form.Close();
				return form.Text + ": " + Find.Field<string>(form, "msgbox_text");
			});
		}
	}
}
