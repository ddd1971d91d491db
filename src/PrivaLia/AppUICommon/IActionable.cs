using System;
using PrivaLia.AppUICommon.Actions;

namespace PrivaLia.AppUICommon
{
	/// <summary>
	/// A control or item that shows and invokes an action.
	/// </summary>
	public interface IActionable
	{
		/// <summary>
		/// The action shown.
		/// </summary>
		BaseAction Action { get; }

		/// <summary>
		/// Brings the control's visible, enabled and checked state up to date from its action.
		/// </summary>
		void DetermineState();
	}
}
