using System;
using PrivaLia.AppSpec.Settings;

namespace PrivaLia.AppEngine.Accounts
{
	/// <summary>
	/// The user's settings of one catalog group: which group, how its items are sorted and where the
	/// group stands in the catalog.
	/// </summary>
	[Serializable]
	public class CatalogGroupSetting
	{
		private string className;
		private SortStyle sortStyle = SortStyle.AlphaStraightASC;
		private int index = -1;

		/// <summary>
		/// The class name of the catalog group.
		/// </summary>
		public string ClassName
		{
			get { return className; }
			set { className = value; }
		}

		/// <summary>
		/// How the group's items are sorted.
		/// </summary>
		public SortStyle SortStyle
		{
			get { return sortStyle; }
			set { sortStyle = value; }
		}

		/// <summary>
		/// The position of the group in the catalog (-1: not placed by the user).
		/// </summary>
		public int Index
		{
			get { return index; }
			set { index = value; }
		}
	}
}
