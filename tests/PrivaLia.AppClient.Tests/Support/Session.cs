using System;
using System.Windows.Forms;
using PrivaLia.AppClient.UI;
using PrivaLia.WinFormCore;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrivaLia.AppClient.Tests.Support
{
	/// <summary>
	/// A server stand-in over fresh sample data and a desktop started against it (/host /port /firstuse and the
	/// extra switches), logged in as the sample user, its main window shown.
	/// </summary>
	public sealed class Session : IDisposable
	{
		private Session(string[] extraArgs)
		{
			Desktop.ResetMachineState();
			Server = AppServerProcess.Start();
			string[] args = new string[extraArgs.Length + 3];
			args[0] = "/host:127.0.0.1";
			args[1] = "/port:" + Server.Port;
			args[2] = "/firstuse";
			extraArgs.CopyTo(args, 3);
			Desktop = Desktop.Start(args);
			LogIn(Desktop, "demo", "Demo2026!");
			Desktop.WaitFor(a => Find.Form<MainForm>() != null && Find.Form<MainForm>().Visible, timeoutMs: 60000);
		}

		/// <summary>The server stand-in.</summary>
		public AppServerProcess Server { get; private set; }

		/// <summary>The running desktop.</summary>
		public Desktop Desktop { get; private set; }

		/// <summary>Starts a logged-in session.</summary>
		public static Session Start(params string[] extraArgs)
		{
			return new Session(extraArgs);
		}

		/// <summary>Waits for the login form and submits the name and password.</summary>
		public static void LogIn(Desktop desktop, string name, string password)
		{
			// Mono's PerformClick does nothing until the button can be selected.
			desktop.WaitFor(a => Find.Form<LoginForm>() != null &&
				Find.Field<HorizontalDlgControlPanel>(Find.Form<LoginForm>(), "horizontalDlgControlPanel").OKButton.CanSelect);
			desktop.Ui(a =>
			{
				string[] pair = (string[])a;
				LoginForm form = Find.Form<LoginForm>();
				Find.Field<TextBox>(form, "usernameEdit").Text = pair[0];
				Find.Field<TextBox>(form, "passwordEdit").Text = pair[1];
				Find.Field<HorizontalDlgControlPanel>(form, "horizontalDlgControlPanel").OKButton.PerformClick();
			}, new[] { name, password });
		}

		public void Dispose()
		{
			Desktop.Dispose();
			Server.Dispose();
		}
	}
}
