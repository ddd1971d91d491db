// Stand-in for Syncfusion.Windows.Forms.Tools.HorzFlowAlign, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Horizontal alignment of an item (or text) within its space.
	/// </summary>
	public enum HorzFlowAlign
	{
		/// <summary>Against the left edge.</summary>
		Left,
		/// <summary>Centered.</summary>
		Center,
		/// <summary>Stretched to the full width.</summary>
		Justify
	}
}
