// Stand-in for Syncfusion.Windows.Forms.Tools.XPMenus.Bar, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	/// <summary>
	/// A command bar. The client only names the type in a method signature it never calls.
	/// </summary>
	public class Bar
	{
	}
}
