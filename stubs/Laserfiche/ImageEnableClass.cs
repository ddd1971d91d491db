// Stand-in for LFIMAGEENABLE80Lib.ImageEnableClass, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace LFIMAGEENABLE80Lib
{
	/// <summary>
	/// The automation object of the Laserfiche client. The client is one process shared by every automation object,
	/// so this stand-in keeps its state (running, logged in, selected entry) per process: it checks each call
	/// against that state and answers from it. Searches by entry id ("{LF:Id=N}") select that entry.
	/// </summary>
	public class ImageEnableClass : ImageEnable
	{
		private static readonly Regex EntryIdSearch = new Regex(@"^\{LF:Id=(\d+)\}$", RegexOptions.IgnoreCase);
		private static readonly object clientLock = new object();
		private static bool clientOpen;
		private static string loggedInRepository;
		private static int selectedItemId = -1;

		/// <summary>
		/// True while the Laserfiche client runs.
		/// </summary>
		public bool IsLaserFicheOpen()
		{
			lock (clientLock)
			{
				return clientOpen;
			}
		}

		/// <summary>
		/// Starts the Laserfiche client; show makes its window visible.
		/// </summary>
		public void LoadLaserFiche(bool show)
		{
			lock (clientLock)
			{
				clientOpen = true;
			}
		}

		/// <summary>
		/// Logs in to repository on server (empty user and password: Windows authentication).
		/// </summary>
		public void Login(string repository, string server, string userName, string password, int flags)
		{
			lock (clientLock)
			{
				if (!clientOpen)
				{
					throw new InvalidOperationException("The Laserfiche client is not running.");
				}
				if (string.IsNullOrEmpty(repository) || string.IsNullOrEmpty(server))
				{
					throw new ArgumentException("A repository and a server are needed to log in.");
				}
				loggedInRepository = repository + "@" + server;
				selectedItemId = -1;
			}
		}

		/// <summary>
		/// Runs a search such as "{LF:Id=42}" in the client and selects what it finds.
		/// </summary>
		public void Search(string query, int flags)
		{
			lock (clientLock)
			{
				if (!clientOpen || loggedInRepository == null)
				{
					throw new InvalidOperationException("Log in to a Laserfiche repository before searching.");
				}
				Match match = EntryIdSearch.Match(query ?? string.Empty);
				if (!match.Success)
				{
					throw new ArgumentException(string.Format("The search \"{0}\" is not supported; search by entry id.", query), "query");
				}
				selectedItemId = int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// The id of the entry selected in the client, -1 when none is.
		/// </summary>
		public int GetSelectedItemID(int window, int flags)
		{
			lock (clientLock)
			{
				if (!clientOpen)
				{
					throw new InvalidOperationException("The Laserfiche client is not running.");
				}
				return selectedItemId;
			}
		}
	}
}
