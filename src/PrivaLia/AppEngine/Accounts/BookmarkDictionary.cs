using System;
using System.Runtime.Serialization;
using PrivaLia.DB.Core;
using PrivaLia.Utility;

namespace PrivaLia.AppEngine.Accounts
{
	/// <summary>
	/// The user's bookmarks by name.
	/// </summary>
	[Serializable]
	public class BookmarkDictionary : SerializableDictionary<string, SnapshotSetting>
	{
		/// <summary>
		/// Creates an empty dictionary.
		/// </summary>
		public BookmarkDictionary()
		{
		}

		/// <summary>
		/// Restores a dictionary from binary serialization.
		/// </summary>
		protected BookmarkDictionary(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// The bookmark with the given name, or defaultValue when there is none.
		/// </summary>
		public object this[string name, object defaultValue]
		{
			get
			{
				SnapshotSetting snapshotSetting;
				if (name != null && TryGetValue(name, out snapshotSetting))
					return snapshotSetting;
				return defaultValue;
			}
		}
	}
}
