using System;

namespace PrivaLia.AppUIWinForm.TreeView
{
	public class ApplicationTreeView : Syncfusion.Windows.Forms.Tools.TreeViewAdv
	{
		public virtual void SetCurrentApplicationItem()
		{
			throw new NotImplementedException();
		}
	}
}
