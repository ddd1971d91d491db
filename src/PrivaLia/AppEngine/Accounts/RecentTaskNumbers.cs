using System;
using System.Collections.Generic;

namespace PrivaLia.AppEngine.Accounts
{
	/// <summary>
	/// The task numbers the user worked under lately and the one the user works under now. Changes
	/// to application objects are recorded under the current task when the repository is enabled.
	/// </summary>
	[Serializable]
	public class RecentTaskNumbers
	{
		private string currentTaskID = string.Empty;
		private List<string> taskNumbers = new List<string>();

		/// <summary>
		/// The task the user works under now (empty: none).
		/// </summary>
		public string CurrentTaskID
		{
			get { return currentTaskID; }
			set { currentTaskID = value ?? string.Empty; }
		}

		/// <summary>
		/// The recent task numbers, latest first.
		/// </summary>
		public List<string> TaskNumbers
		{
			get { return taskNumbers; }
			set { taskNumbers = value ?? new List<string>(); }
		}

		/// <summary>
		/// The task the user works under now (empty: none).
		/// </summary>
		public string GetCurrentTaskID()
		{
			return currentTaskID;
		}
	}
}
