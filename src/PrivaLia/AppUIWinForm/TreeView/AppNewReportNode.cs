using System;

namespace PrivaLia.AppUIWinForm.TreeView
{
	public class AppNewReportNode : AppTreeNode
	{
	}
}
