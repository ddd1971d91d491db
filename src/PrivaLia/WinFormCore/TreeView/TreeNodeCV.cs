using System;

namespace PrivaLia.WinFormCore.TreeView
{
	public class TreeNodeCV : Syncfusion.Windows.Forms.Tools.TreeNodeAdv
	{
	}
}
