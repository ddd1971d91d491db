using System;

namespace PrivaLia.AppUIWinForm
{
	public class ParentMenuItemCV : Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem
	{
	}
}
