// Stand-in for Syncfusion.Windows.Forms.Tools.CalculatorCloseType, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// How a popup calculator was closed.
	/// </summary>
	public enum CalculatorCloseType
	{
		/// <summary>The user accepted the value (Enter or the OK button).</summary>
		AcceptValue,
		/// <summary>The user dismissed the calculator (Esc or a click outside); the value is not to be used.</summary>
		CancelValue
	}
}
