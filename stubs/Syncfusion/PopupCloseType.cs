// Stand-in for Syncfusion.Windows.Forms.PopupCloseType, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// Why a popup container was closed.
	/// </summary>
	public enum PopupCloseType
	{
		/// <summary>The user finished with the popup (for example picked a value).</summary>
		Done
	}
}
