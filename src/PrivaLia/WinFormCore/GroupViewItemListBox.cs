using System;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.WinFormCore
{
	/// <summary>
	/// The drop-down list of a combo box bar item whose entries are catalog GroupViewItems.
	/// </summary>
	public class GroupViewItemListBox : ListBox
	{
		/// <summary>
		/// The image index of the selected entry, or -1 when nothing is selected or the entry is no GroupViewItem.
		/// </summary>
		public int GetSelectedImageIndex()
		{
			GroupViewItem item = SelectedItem as GroupViewItem;
			return SelectedIndex < 0 || item == null ? -1 : item.ImageIndex;
		}
	}
}
