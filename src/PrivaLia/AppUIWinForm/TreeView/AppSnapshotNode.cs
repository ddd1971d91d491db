using System;

namespace PrivaLia.AppUIWinForm.TreeView
{
	public class AppSnapshotNode : AppTreeNode
	{
	}
}
