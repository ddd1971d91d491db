using System;

namespace PrivaLia.AppUIWinForm.TreeView
{
	public class AppReportNode : AppTreeNode
	{
	}
}
