// Stand-in for Syncfusion.Windows.Forms.Tools.TreeNodeAdvStyleInfo, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A named style for tree nodes (registered with TreeViewAdv.BaseStylePairs).
	/// </summary>
	public class TreeNodeAdvStyleInfo
	{
		/// <summary>
		/// Creates a style with default settings.
		/// </summary>
		public TreeNodeAdvStyleInfo()
		{
		}

		/// <summary>
		/// For nodes showing option buttons: keep one child of each node chosen. Nodes here show
		/// no option buttons, so the setting has nothing to act on.
		/// </summary>
		public bool EnsureDefaultOptionedChild { get; set; }
	}
}
