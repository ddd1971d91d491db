// Stand-in for Syncfusion.Windows.Forms.Tools.FlowAlignment, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// How a FlowLayout spreads the items of a row (or column).
	/// </summary>
	public enum FlowAlignment
	{
		/// <summary>Free space is shared out between the items, so each row fills the container.</summary>
		Justify
	}
}
