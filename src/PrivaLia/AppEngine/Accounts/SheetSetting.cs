using System;
using System.Collections.Generic;

namespace PrivaLia.AppEngine.Accounts
{
	/// <summary>
	/// The user's settings of one sheet: the searches run from it.
	/// </summary>
	[Serializable]
	public class SheetSetting
	{
		private long recordId;
		private List<SearchSetting> searchSettings = new List<SearchSetting>();

		/// <summary>
		/// The sheet's record id.
		/// </summary>
		public long RecordId
		{
			get { return recordId; }
			set { recordId = value; }
		}

		/// <summary>
		/// The searches run from the sheet.
		/// </summary>
		public List<SearchSetting> SearchSettings
		{
			get { return searchSettings; }
			set { searchSettings = value ?? new List<SearchSetting>(); }
		}

		/// <summary>
		/// The setting of the named search (name compared without regard to case), or null.
		/// </summary>
		public SearchSetting GetSearchSetting(string searchName)
		{
			foreach (SearchSetting searchSetting in searchSettings)
			{
				if (string.Equals(searchSetting.Name, searchName, StringComparison.OrdinalIgnoreCase))
					return searchSetting;
			}
			return null;
		}
	}
}
