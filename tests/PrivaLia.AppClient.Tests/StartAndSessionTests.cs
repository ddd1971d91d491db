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
				desktop.WaitFor(a => Find.Field<Label>(Find.Form<LoginForm>(), "progressLabel").Text == "Authentication Failed");

				Session.LogIn(desktop, "demo", "Demo2026!");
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
					Find.Form<MainForm>().WindowState = FormWindowState.Normal;
					Find.Form<MainForm>().Size = new System.Drawing.Size(900, 700);
					PrivaLiaAppClient.AppClientMainFormController.ExitAction.Invoke();
				});
				session.Desktop.WaitForExit();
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
