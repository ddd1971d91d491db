using System;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppUIWinForm.TreeView
{
	/// <summary>
	/// Tree of the application catalog.
	/// </summary>
	public class ApplicationTreeView : TreeViewAdv
	{
		/// <summary>
		/// Creates the tree; whatever selects a node (mouse, keys, code) makes its item the current one.
		/// </summary>
		public ApplicationTreeView()
		{
			AfterSelect += (sender, e) => SetCurrentApplicationItem();
		}

		/// <summary>
		/// Makes the selected node's item the current item of the controllers; the desktop's
		/// catalog does this, the base tree has no controllers.
		/// </summary>
		public virtual void SetCurrentApplicationItem()
		{
		}
	}
}
