// Stand-in for AxMAGVIEWLib.AxMagView, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace AxMAGVIEWLib
{
	public class AxMagView : System.Windows.Forms.Control
	{
	}
}
