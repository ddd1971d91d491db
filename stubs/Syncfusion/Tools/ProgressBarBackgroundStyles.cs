// Stand-in for Syncfusion.Windows.Forms.Tools.ProgressBarBackgroundStyles, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// How a ProgressBarAdv fills the part not yet done.
	/// </summary>
	public enum ProgressBarBackgroundStyles
	{
		/// <summary>A vertical gradient from BackGradientStartColor to BackGradientEndColor.</summary>
		Gradient
	}
}
