using System;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace PrivaLia.AppClient.Tests.Support
{
	/// <summary>
	/// Runs the desktop from its Main, the way a user starts it, in an AppDomain of its own so that
	/// every session starts with fresh static state. Test code reaches into the session through
	/// Ui(...): the delegate (which must not capture locals: pass values as the argument) runs on
	/// the desktop's UI thread inside its domain.
	/// </summary>
	public sealed class Desktop : IDisposable
	{
		private readonly AppDomain domain;
		private readonly Agent agent;

		private Desktop(string[] args)
		{
			// Without shadow copies the client runs from the test's folder, as it would from its own, and the user
			// config it derives from its location is the same for every desktop.
			AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
			setup.ShadowCopyFiles = "false";
			domain = AppDomain.CreateDomain("Desktop-" + Guid.NewGuid(), null, setup);
			agent = (Agent)domain.CreateInstanceAndUnwrap(typeof(Agent).Assembly.FullName, typeof(Agent).FullName);
			agent.Start(args);
		}

		/// <summary>Starts PrivaLia.AppClient.exe's Main with the given command line.</summary>
		public static Desktop Start(params string[] args)
		{
			return new Desktop(args);
		}

		/// <summary>Removes what earlier runs left on this machine: the user config, the users' caches and the file dialogs' settings.</summary>
		public static void ResetMachineState()
		{
			Agent.ResetMachineState();
		}

		/// <summary>True once Main has returned.</summary>
		public bool Exited
		{
			get { return agent.Exited; }
		}

		/// <summary>Runs the function on the desktop's UI thread and returns its (serializable) result.</summary>
		public T Ui<T>(Func<object, T> function, object argument = null)
		{
			return (T)agent.Ui(new Func<object, object>(new Caller<T>(function).Call), argument);
		}

		/// <summary>Runs the action on the desktop's UI thread.</summary>
		public void Ui(Action<object> action, object argument = null)
		{
			agent.Ui(new Func<object, object>(new ActionCaller(action).Call), argument);
		}

		/// <summary>Waits until the condition, evaluated on the UI thread, holds.</summary>
		public void WaitFor(Func<object, bool> condition, object argument = null, int timeoutMs = 30000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
			while (!Ui(condition, argument))
			{
				if (DateTime.Now > end)
				{
					throw new TimeoutException("The desktop did not reach the expected state.");
				}
				Thread.Sleep(200);
			}
		}

		/// <summary>Waits for Main to return.</summary>
		public void WaitForExit(int timeoutMs = 30000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
			while (!agent.Exited)
			{
				if (DateTime.Now > end)
				{
					throw new TimeoutException("The desktop did not exit.");
				}
				Thread.Sleep(200);
			}
		}

		public void Dispose()
		{
			// A desktop that does not end is left running: unloading would abort Main, whose error form then blocks the unload.
			if (agent.Stop())
			{
				AppDomain.Unload(domain);
			}
			else
			{
				Console.Error.WriteLine("The desktop did not exit; its domain stays loaded.");
			}
		}

		/// <summary>Wraps a delegate so that it crosses into the desktop's domain.</summary>
		[Serializable]
		private sealed class Caller<T>
		{
			private readonly Func<object, T> function;

			public Caller(Func<object, T> function)
			{
				this.function = function;
			}

			public object Call(object argument)
			{
				return function(argument);
			}
		}

		/// <summary>Wraps an action so that it crosses into the desktop's domain.</summary>
		[Serializable]
		private sealed class ActionCaller
		{
			private readonly Action<object> action;

			public ActionCaller(Action<object> action)
			{
				this.action = action;
			}

			public object Call(object argument)
			{
				action(argument);
				return null;
			}
		}

		/// <summary>Lives in the desktop's domain and runs Main on an STA thread.</summary>
		private sealed class Agent : MarshalByRefObject
		{
			private Thread thread;

			public bool Exited
			{
				get { return thread != null && !thread.IsAlive; }
			}

			public static void ResetMachineState()
			{
				string configFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
					AppDomain.CurrentDomain.BaseDirectory.Trim('/').ToLower());
				string cacheFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PrivaLia");
				foreach (string folder in new[] { configFolder, cacheFolder })
				{
					if (Directory.Exists(folder))
					{
						Directory.Delete(folder, true);
					}
				}
				// Mono's file dialogs start in the last folder kept there; one of an earlier run that is gone makes them stop at a message box.
				string fileDialogSettings = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".mono", "mwf_config");
				if (File.Exists(fileDialogSettings))
				{
					File.Delete(fileDialogSettings);
				}
			}

			public void Start(string[] args)
			{
				MethodInfo main = typeof(PrivaLiaAppClient).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
				thread = new Thread(() => main.Invoke(null, new object[] { args })) { IsBackground = true };
				thread.SetApartmentState(ApartmentState.STA);
				thread.Start();
			}

			public object Ui(Func<object, object> function, object argument)
			{
				Form form = null;
				DateTime end = DateTime.Now.AddSeconds(30);
				while (form == null)
				{
					if (!thread.IsAlive)
					{
						throw new InvalidOperationException("The desktop has exited.");
					}
					try
					{
						foreach (Form open in System.Windows.Forms.Application.OpenForms)
						{
							if (open.IsHandleCreated)
							{
								form = open;
								break;
							}
						}
					}
					catch (InvalidOperationException)
					{
						// The open forms changed while they were read: try again.
					}
					if (form == null)
					{
						if (DateTime.Now > end)
						{
							throw new TimeoutException("The desktop shows no form.");
						}
						Thread.Sleep(100);
					}
				}
				return form.Invoke(function, argument);
			}

			/// <summary>Ends Main; false when it still runs after a minute.</summary>
			public bool Stop()
			{
				// Application.Exit ends the message loops; forms Main opens afterwards (an error form after a
				// failed test) are closed until Main returns.
				for (int attempt = 0; attempt < 300 && thread != null && thread.IsAlive; attempt++)
				{
					Form[] forms;
					try
					{
						forms = System.Windows.Forms.Application.OpenForms.Cast<Form>().ToArray();
					}
					catch (Exception)
					{
						forms = new Form[0]; // The forms changed meanwhile: try again.
					}
					foreach (Form form in forms)
					{
						try
						{
							if (form.IsHandleCreated && !form.IsDisposed)
							{
								form.BeginInvoke(new MethodInvoker(CloseAll));
								break;
							}
						}
						catch (Exception)
						{
							// A form closed but still listed: the next one.
						}
					}
					thread.Join(200);
				}
				return thread == null || !thread.IsAlive;
			}

			/// <summary>
			/// Closes the dialogs (an error form Main shows after its loop ends among them); without any, ends the loops.
			/// Exit is left to a later call, since a dialog's loop still running would take the quit message.
			/// </summary>
			private static void CloseAll()
			{
				Form[] dialogs = System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Modal).Reverse().ToArray();
				foreach (Form form in dialogs)
				{
					form.Close();
				}
				if (dialogs.Length == 0)
				{
					System.Windows.Forms.Application.Exit();
				}
			}

			public override object InitializeLifetimeService()
			{
				return null;
			}
		}
	}
}
