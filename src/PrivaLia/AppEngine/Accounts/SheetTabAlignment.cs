using System;

namespace PrivaLia.AppEngine.Accounts
{
	/// <summary>
	/// Where a binder's sheet tabs are aligned (in the order of the TabAlignmentStateNames list).
	/// </summary>
	public enum SheetTabAlignment
	{
		/// <summary>Tabs start at the left.</summary>
		Left,
		/// <summary>Tabs are centred.</summary>
		Centre,
		/// <summary>Tabs end at the right.</summary>
		Right,
	}
}
