using Syncfusion.Windows.Forms.Tools;
using System;

namespace PrivaLia.AppUIWinForm
{
	public class BinderTabbedManager : Syncfusion.Windows.Forms.Tools.TabbedGroupedMDIManager
	{
		protected virtual bool CanCreateNewHorizontalGroup(MDITabPanel tabPanel)
		{
			throw new NotImplementedException();
		}

		protected virtual bool CanCreateNewVerticalGroup(MDITabPanel tabPanel)
		{
			throw new NotImplementedException();
		}

		protected virtual MDITabPanel CreateMDITabPanel()
		{
			throw new NotImplementedException();
		}
	}
}
