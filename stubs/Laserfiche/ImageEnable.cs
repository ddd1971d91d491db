// Stand-in for LFIMAGEENABLE80Lib.ImageEnable, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace LFIMAGEENABLE80Lib
{
	/// <summary>
	/// Drives the Laserfiche client: start it, log in to a repository, search it, read the selected entry.
	/// </summary>
	public interface ImageEnable
	{
		/// <summary>
		/// True while the Laserfiche client runs.
		/// </summary>
		bool IsLaserFicheOpen();

		/// <summary>
		/// Starts the Laserfiche client; show makes its window visible.
		/// </summary>
		void LoadLaserFiche(bool show);

		/// <summary>
		/// Logs in to repository on server (empty user and password: Windows authentication).
		/// </summary>
		void Login(string repository, string server, string userName, string password, int flags);

		/// <summary>
		/// Runs a search such as "{LF:Id=42}" in the client and selects what it finds.
		/// </summary>
		void Search(string query, int flags);

		/// <summary>
		/// The id of the entry selected in the client.
		/// </summary>
		int GetSelectedItemID(int window, int flags);
	}
}
