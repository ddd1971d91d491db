using System;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Tab strip of one group of binder windows, made by a binder tab manager.
	/// </summary>
	public class AppClientMDITabPanel : MDITabPanel
	{
		/// <summary>
		/// Creates the tab strip for the manager.
		/// </summary>
		public AppClientMDITabPanel(BinderTabbedManager binderTabbedManager) : base(binderTabbedManager)
		{
		}
	}
}
