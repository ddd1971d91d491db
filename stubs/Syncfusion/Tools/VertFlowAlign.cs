// Stand-in for Syncfusion.Windows.Forms.Tools.VertFlowAlign, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Vertical alignment of an item within its row.
	/// </summary>
	public enum VertFlowAlign
	{
		/// <summary>Centered in the row.</summary>
		Center
	}
}
