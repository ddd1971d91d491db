using System;

namespace PrivaLia.AppEngine.Accounts
{
	/// <summary>
	/// The user's automatic commit preferences.
	/// </summary>
	[Serializable]
	public class AutoCommitSettings
	{
		private bool enableAutoCommit;
		private bool enableTimer;
		private int timerFrequency;

		/// <summary>
		/// Whether pending changes are committed automatically.
		/// </summary>
		public bool EnableAutoCommit
		{
			get { return enableAutoCommit; }
			set { enableAutoCommit = value; }
		}

		/// <summary>
		/// Whether the automatic commit also runs on a timer.
		/// </summary>
		public bool EnableTimer
		{
			get { return enableTimer; }
			set { enableTimer = value; }
		}

		/// <summary>
		/// The timer period in seconds (0: no timer).
		/// </summary>
		public int TimerFrequency
		{
			get { return timerFrequency; }
			set { timerFrequency = value; }
		}
	}
}
