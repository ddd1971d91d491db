using System;
using System.Collections.Generic;
using PrivaLia.AppSpec.Settings;

namespace PrivaLia.AppEngine.Accounts
{
	/// <summary>
	/// The user's settings of one binder: its sheets, how it starts and how its items are sorted.
	/// </summary>
	[Serializable]
	public class BinderSetting
	{
		private long recordId;
		private string name;
		private List<string> sheetClassNames = new List<string>();
		private BinderStartMode startMode;
		private int lastActiveSheet;
		private SortStyle sortStyle = SortStyle.AlphaStraightASC;

		/// <summary>
		/// The binder's record id.
		/// </summary>
		public long RecordId
		{
			get { return recordId; }
			set { recordId = value; }
		}

		/// <summary>
		/// The binder's name.
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// The class names of the sheets the binder shows.
		/// </summary>
		public List<string> SheetClassNames
		{
			get { return sheetClassNames; }
			set { sheetClassNames = value ?? new List<string>(); }
		}

		/// <summary>
		/// Which sheet the binder starts on.
		/// </summary>
		public BinderStartMode StartMode
		{
			get { return startMode; }
			set { startMode = value; }
		}

		/// <summary>
		/// The index of the sheet to start on (the last active or the default sheet).
		/// </summary>
		public int LastActiveSheet
		{
			get { return lastActiveSheet; }
			set { lastActiveSheet = value; }
		}

		/// <summary>
		/// How the binder's items are sorted in the catalog.
		/// </summary>
		public SortStyle SortStyle
		{
			get { return sortStyle; }
			set { sortStyle = value; }
		}

		/// <summary>
		/// True when the binder shows the sheet of the given class (compared without regard to case).
		/// </summary>
		public bool ContainsSheet(string sheetClassName)
		{
			foreach (string className in sheetClassNames)
			{
				if (string.Equals(className, sheetClassName, StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}
	}
}
