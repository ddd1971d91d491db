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
		/// Makes the selected node's item the current item of the controllers; the desktop's
		/// catalog does this, the base tree has no controllers.
		/// </summary>
		public virtual void SetCurrentApplicationItem()
		{
		}
	}
}
