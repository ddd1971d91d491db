using System;

namespace PrivaLia.AppEngine.Accounts
{
	/// <summary>
	/// What is kept per action for a user: whether the user may invoke it and how often it was invoked.
	/// </summary>
	[Serializable]
	public class ActionUserSetting
	{
		private bool hasPermission = true;
		private int totalInvocations;

		/// <summary>
		/// Whether the user may invoke the action.
		/// </summary>
		public bool HasPermission
		{
			get { return hasPermission; }
			set { hasPermission = value; }
		}

		/// <summary>
		/// How many times the user invoked the action.
		/// </summary>
		public int TotalInvocations
		{
			get { return totalInvocations; }
			set { totalInvocations = value; }
		}
	}
}
