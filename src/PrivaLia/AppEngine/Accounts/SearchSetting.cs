using System;

namespace PrivaLia.AppEngine.Accounts
{
	/// <summary>
	/// How often the user ran a search from a sheet.
	/// </summary>
	[Serializable]
	public class SearchSetting
	{
		private string name;
		private int timesInvoked;

		/// <summary>
		/// The search's name.
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// How many times the search was run from the sheet.
		/// </summary>
		public int TimesInvoked
		{
			get { return timesInvoked; }
			set { timesInvoked = value; }
		}
	}
}
