using System;

namespace PrivaLia.AppUIWinForm.TreeView
{
	public class AppBinderNode : AppTreeNode
	{
	}
}
