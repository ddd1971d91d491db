using PrivaLia.Utility.EventArgs;
using System;

namespace PrivaLia.Utility
{
	public delegate void UpdateHelpEventHandler(object sender, UpdateHelpEventArgs e);
}
