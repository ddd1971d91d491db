using System;

namespace PrivaLia.AppUIWinForm
{
	public class DropDownMenuItemCV : Syncfusion.Windows.Forms.Tools.XPMenus.DropDownBarItem
	{
	}
}
