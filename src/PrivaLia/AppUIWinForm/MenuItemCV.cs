using Syncfusion.Windows.Forms.Tools.XPMenus;
using System;

namespace PrivaLia.AppUIWinForm
{
	public class MenuItemCV : BarItem
	{
	}
}
