// Stand-in for Syncfusion.Windows.Forms.Tools.ProgressBarStyles, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// How a ProgressBarAdv draws the part done.
	/// </summary>
	public enum ProgressBarStyles
	{
		/// <summary>A tube-like bar: a gradient from TubeStartColor to TubeEndColor, lit along its middle.</summary>
		Tube
	}
}
