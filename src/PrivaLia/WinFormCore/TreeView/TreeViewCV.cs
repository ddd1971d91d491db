using System;
using System.ComponentModel;

namespace PrivaLia.WinFormCore.TreeView
{
	/// <summary>
	/// The framework's tree view, a TreeViewAdv that can be registered with a designer container.
	/// </summary>
	public class TreeViewCV : Syncfusion.Windows.Forms.Tools.TreeViewAdv
	{
		/// <summary>
		/// An empty tree.
		/// </summary>
		public TreeViewCV()
		{
		}

		/// <summary>
		/// An empty tree added to container, so that it is disposed with it.
		/// </summary>
		public TreeViewCV(IContainer container)
			: this()
		{
			if (container != null)
			{
				container.Add(this);
			}
		}
	}
}
