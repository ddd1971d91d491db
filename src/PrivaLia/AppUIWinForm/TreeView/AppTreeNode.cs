using System;

namespace PrivaLia.AppUIWinForm.TreeView
{
	public class AppTreeNode : Syncfusion.Windows.Forms.Tools.TreeNodeAdv
	{
	}
}
