using System;

namespace PrivaLia.Utility
{
	/// <summary>
	/// How binder (or navigation) windows are managed.
	/// </summary>
	public enum WindowManagementMode
	{
		/// <summary>All binders share one tabbed view whose tab groups cannot be rearranged.</summary>
		SingleView,
		/// <summary>One binder at a time: opening a binder closes the others.</summary>
		SingleWindow
	}
}
