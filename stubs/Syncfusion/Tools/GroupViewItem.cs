// Stand-in for Syncfusion.Windows.Forms.Tools.GroupViewItem, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// An item of a group view, also the data of a group-view drag ("GroupViewItemDataFormat").
	/// The client only tests dragged data against this type.
	/// </summary>
	public class GroupViewItem
	{
		/// <summary>The item's image in its group view's image list; -1 for none.</summary>
		public int ImageIndex { get; set; } = -1;
	}
}
