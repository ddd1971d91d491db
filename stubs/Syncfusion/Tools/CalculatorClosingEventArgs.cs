// Stand-in for Syncfusion.Windows.Forms.Tools.CalculatorClosingEventArgs, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A popup calculator closing, and how.
	/// </summary>
	public class CalculatorClosingEventArgs : System.EventArgs
	{
		private readonly CalculatorCloseType closeType;

		/// <summary>
		/// Data for a calculator closed in a way.
		/// </summary>
		public CalculatorClosingEventArgs(CalculatorCloseType closeType)
		{
			this.closeType = closeType;
		}

		/// <summary>
		/// Whether the value was accepted or the calculator dismissed.
		/// </summary>
		public CalculatorCloseType CloseType
		{
			get { return closeType; }
		}
	}
}
