// Stand-in for Syncfusion.Windows.Forms.Tools.FlowLayoutMode, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Direction in which a FlowLayout places items.
	/// </summary>
	public enum FlowLayoutMode
	{
		/// <summary>Items are placed left to right in rows, wrapping to a new row when full.</summary>
		Horizontal,
		/// <summary>Items are placed top to bottom in columns, wrapping to a new column when full.</summary>
		Vertical
	}
}
