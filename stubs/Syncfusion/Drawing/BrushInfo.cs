// Stand-in for Syncfusion.Drawing.BrushInfo, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Drawing
{
	public class BrushInfo
	{
	}
}
