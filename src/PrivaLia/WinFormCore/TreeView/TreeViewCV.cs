using System;

namespace PrivaLia.WinFormCore.TreeView
{
	public class TreeViewCV : Syncfusion.Windows.Forms.Tools.TreeViewAdv
	{
	}
}
