using System;

namespace PrivaLia.AppUIWinForm.TreeView
{
	public class AppCatalogGroupNode : AppTreeNode
	{
	}
}
