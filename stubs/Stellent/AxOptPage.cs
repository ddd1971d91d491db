// Stand-in for AxStellent.IBPM.Interop.Imaging.Controls.AxOptPage, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace AxStellent.IBPM.Interop.Imaging.Controls
{
	public class AxOptPage : System.Windows.Forms.Control
	{
	}
}
