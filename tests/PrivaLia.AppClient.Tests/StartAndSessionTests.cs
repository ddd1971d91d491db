using System.Windows.Forms;
using PrivaLia.AppClient.Tests.Support;
using PrivaLia.AppClient.UI;
using PrivaLia.WinFormCore;
using Xunit;

namespace PrivaLia.AppClient.Tests
{
	[Collection("Desktop")]
	public class StartAndSessionTests
	{
		[Fact]
		public void WrongPasswordKeepsTheLoginFormAndTheRightOneOpensTheMainWindow()
		{
			Desktop.ResetMachineState();
			using (var server = AppServerProcess.Start())
			using (var desktop = Desktop.Start("/host:127.0.0.1", "/port:" + server.Port, "/firstuse"))
			{
				desktop.WaitFor(a => Find.Form<LoginForm>() != null);
				desktop.Ui(LogIn, new[] { "demo", "wrong" });
				desktop.WaitFor(a => Find.Field<Label>(Find.Form<LoginForm>(), "progressLabel").Text == "Authentication Failed");

				desktop.Ui(LogIn, new[] { "demo", "Demo2026!" });
				desktop.WaitFor(a => Find.Form<MainForm>() != null && Find.Form<MainForm>().Visible, timeoutMs: 60000);
				Assert.Equal("DEMO - PrivaLia", desktop.Ui(a => Find.Form<MainForm>().Text));
				Assert.Contains("Main/People", desktop.Ui(a => Catalog.Paths()));
			}
		}

		[Fact]
		public void ExitSavesTheUserSettingsAndTheNextSessionGetsThem()
		{
			Desktop.ResetMachineState();
			using (var server = AppServerProcess.Start())
			{
				using (var desktop = Desktop.Start("/host:127.0.0.1", "/port:" + server.Port, "/firstuse"))
				{
					LogInAsDemo(desktop);
					desktop.Ui(a =>
					{
						Find.Form<MainForm>().WindowState = FormWindowState.Normal;
						Find.Form<MainForm>().Size = new System.Drawing.Size(900, 700);
						PrivaLiaAppClient.AppClientMainFormController.ExitAction.Invoke();
					});
					desktop.WaitForExit();
				}
				string user = System.IO.File.ReadAllText(System.IO.Path.Combine(server.StoreFolder, "Users", "demo.xml"));
				Assert.Contains("mainFormWidth=\"900\"", user);

				using (var desktop = Desktop.Start("/host:127.0.0.1", "/port:" + server.Port))
				{
					LogInAsDemo(desktop);
					// The form takes its size from these settings; Mono then scales it by the font (AutoScaleBaseSize).
					Assert.Equal(900, desktop.Ui(a => PrivaLiaAppClient.UISettings.MainFormWidth));
				}
			}
		}

		private static void LogInAsDemo(Desktop desktop)
		{
			desktop.WaitFor(a => Find.Form<LoginForm>() != null);
			desktop.Ui(LogIn, new[] { "demo", "Demo2026!" });
			desktop.WaitFor(a => Find.Form<MainForm>() != null && Find.Form<MainForm>().Visible, timeoutMs: 60000);
		}

		private static void LogIn(object credentials)
		{
			string[] pair = (string[])credentials;
			LoginForm form = Find.Form<LoginForm>();
			Find.Field<TextBox>(form, "usernameEdit").Text = pair[0];
			Find.Field<TextBox>(form, "passwordEdit").Text = pair[1];
			Find.Field<HorizontalDlgControlPanel>(form, "horizontalDlgControlPanel").OKButton.PerformClick();
		}
	}
}
