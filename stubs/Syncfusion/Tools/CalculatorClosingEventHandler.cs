// Stand-in for Syncfusion.Windows.Forms.Tools.CalculatorClosingEventHandler, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Handles a popup calculator closing.
	/// </summary>
	public delegate void CalculatorClosingEventHandler(object sender, CalculatorClosingEventArgs e);
}
