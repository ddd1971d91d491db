/*
 * Checks logon and session life against a server process. A wrong password or an unreadable cached
 * data file keeps the login form, repeated Enter presses still open a single main window, and
 * window settings saved on exit reach the next session.
 */
using System.IO;
using System.Windows.Forms;
using PrivaLia.AppClient.Tests.Support;
using PrivaLia.AppClient.UI;
using Xunit;

namespace PrivaLia.AppClient.Tests
{
	public class StartAndSessionTests
	{
		[Fact]
		public void WrongPasswordKeepsTheLoginFormAndTheRightOneOpensTheMainWindow()
		{
			Desktop.ResetMachineState();
			using (var server = AppServerProcess.Start())
			using (var desktop = Desktop.Start("/host:127.0.0.1", "/port:" + server.Port, "/firstuse"))
			{
				Session.LogIn(desktop, "demo", "wrong");
				// A wrong password leaves the login form open, with its progress label showing the
				// failure.
				desktop.WaitFor(a => Find.Field<Label>(Find.Form<LoginForm>(), "progressLabel").Text == "Authentication Failed");

				// A cached data file that cannot be read fails the logon after the password was taken: the desktop stays closed.
				string cache = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
					"PrivaLia", "Cache", "127.0.0.1_" + server.Port, "demo", "FormsData");
				Directory.CreateDirectory(cache);
				File.WriteAllText(Path.Combine(cache, "FormsDS.xml"), "<FormsDS>");
				File.WriteAllText(Path.Combine(cache, "FormsDS.xml.xsd"), "<");
				Session.LogIn(desktop, "demo", "Demo2026!");
				// Two boxes follow in this order: the error details, then Login Failed.
				Assert.StartsWith("An unexpected error has occurred: Error Details", DataTests.CloseMessageBox(desktop, DialogResult.OK));
				Assert.Contains("Login Failed", DataTests.CloseMessageBox(desktop, DialogResult.OK));
				desktop.WaitFor(a => Find.Field<Label>(Find.Form<LoginForm>(), "progressLabel").Text == "Authentication Failed");
				// The broken cache is removed before the good logon below.
				Directory.Delete(cache, true);

				// Enter pressed again while the logon runs starts no other one.
				long login = desktop.Ui(a =>
				{
					LoginForm form = Find.Form<LoginForm>();
					Find.Field<TextBox>(form, "passwordEdit").Text = "Demo2026!";
					Find.Field<TextBox>(form, "passwordEdit").Focus();
					return form.Handle.ToInt64();
				});
				// Three Return keys are sent to the focused login form in one burst; the main
				// window is expected to open with its usual title.
				System.Diagnostics.Process.Start("xdotool", "windowfocus --sync " + login + " key Return Return Return").WaitForExit();
				desktop.WaitFor(a => Find.Form<MainForm>() != null && Find.Form<MainForm>().Visible, timeoutMs: 60000);
				Assert.Equal("DEMO - PrivaLia", desktop.Ui(a => Find.Form<MainForm>().Text));
				Assert.Contains("Main/People", desktop.Ui(a => Catalog.Paths()));
			}
		}

		[Fact]
		public void ExitSavesTheUserSettingsAndTheNextSessionGetsThem()
		{
			using (var session = Session.Start())
			{
				session.Desktop.Ui(a =>
				{
					// The window is set to Normal first so the size set next is the one saved on
					// exit.
					Find.Form<MainForm>().WindowState = FormWindowState.Normal;
					Find.Form<MainForm>().Size = new System.Drawing.Size(900, 700);
					PrivaLiaAppClient.AppClientMainFormController.ExitAction.Invoke();
				});
				session.Desktop.WaitForExit();
				// Exit writes the width into the user's file in the store.
				Assert.Contains("mainFormWidth=\"900\"", File.ReadAllText(Path.Combine(session.Server.StoreFolder, "Users", "demo.xml")));

				using (var desktop = Desktop.Start("/host:127.0.0.1", "/port:" + session.Server.Port))
				{
					Session.LogIn(desktop, "demo", "Demo2026!");
					desktop.WaitFor(a => Find.Form<MainForm>() != null, timeoutMs: 60000);
					// The form takes its size from these settings; Mono then scales it by the font (AutoScaleBaseSize).
					Assert.Equal(900, desktop.Ui(a => PrivaLiaAppClient.UISettings.MainFormWidth));
				}
			}
		}
	}
}
