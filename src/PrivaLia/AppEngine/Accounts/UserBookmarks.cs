using System;

namespace PrivaLia.AppEngine.Accounts
{
	/// <summary>
	/// The user's bookmarks (snapshots of a binder on a record).
	/// </summary>
	[Serializable]
	public class UserBookmarks
	{
		private BookmarkDictionary bookmarks = new BookmarkDictionary();

		/// <summary>
		/// The bookmarks by name; enumerates as name and SnapshotSetting pairs.
		/// </summary>
		public BookmarkDictionary Bookmarks
		{
			get { return bookmarks; }
			set { bookmarks = value ?? new BookmarkDictionary(); }
		}
	}
}
