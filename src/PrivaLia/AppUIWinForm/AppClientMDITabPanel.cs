using System;

namespace PrivaLia.AppUIWinForm
{
	public class AppClientMDITabPanel : Syncfusion.Windows.Forms.Tools.MDITabPanel
	{
	}
}
