// Stand-in for Syncfusion.Windows.Forms.Tools.XPMenus.BarItem, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	public class BarItem : System.ComponentModel.Component
	{
	}
}
