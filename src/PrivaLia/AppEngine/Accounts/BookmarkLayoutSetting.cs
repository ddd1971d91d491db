using System;

namespace PrivaLia.AppEngine.Accounts
{
	/// <summary>
	/// A bookmark that was open when the layout was saved.
	/// </summary>
	[Serializable]
	public class BookmarkLayoutSetting
	{
		private string name;
		private long recordId;
		private string className;
		private bool lastActive;

		/// <summary>
		/// The bookmark's name.
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// The record id of the bookmark's binder.
		/// </summary>
		public long RecordId
		{
			get { return recordId; }
			set { recordId = value; }
		}

		/// <summary>
		/// The class name of the bookmark's binder.
		/// </summary>
		public string ClassName
		{
			get { return className; }
			set { className = value; }
		}

		/// <summary>
		/// Whether the bookmark was the active item.
		/// </summary>
		public bool LastActive
		{
			get { return lastActive; }
			set { lastActive = value; }
		}
	}
}
