// Stand-in for Syncfusion.Windows.Forms.Tools.NodePositions, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Where a moved tree node goes relative to the target node.
	/// </summary>
	public enum NodePositions
	{
		/// <summary>Just before the target, as its sibling.</summary>
		Before,
		/// <summary>Just after the target, as its sibling.</summary>
		After
	}
}
