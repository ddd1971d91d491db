using System;

namespace PrivaLia.WinFormCore
{
	public class GroupViewItemListBox : System.Windows.Forms.ListBox
	{
	}
}
