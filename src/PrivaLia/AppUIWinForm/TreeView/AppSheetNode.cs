using System;

namespace PrivaLia.AppUIWinForm.TreeView
{
	public class AppSheetNode : AppTreeNode
	{
	}
}
