using System;

namespace PrivaLia.AppEngine.Accounts
{
	/// <summary>
	/// A search or list that was open in the navigation panel when the layout was saved.
	/// </summary>
	[Serializable]
	public class NavigationLayoutSetting
	{
		private string name;
		private long recordId;
		private bool lastActive;

		/// <summary>
		/// The navigation item's name (used when it has no record id).
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// The navigation item's record id (0 when it has none).
		/// </summary>
		public long RecordId
		{
			get { return recordId; }
			set { recordId = value; }
		}

		/// <summary>
		/// Whether the item was the active one.
		/// </summary>
		public bool LastActive
		{
			get { return lastActive; }
			set { lastActive = value; }
		}
	}
}
