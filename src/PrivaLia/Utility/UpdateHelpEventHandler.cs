using PrivaLia.Utility.EventArgs;
using System;

namespace PrivaLia.Utility
{
	/// <summary>
	/// Handles a request to update the help panels.
	/// </summary>
	public delegate void UpdateHelpEventHandler(object sender, UpdateHelpEventArgs e);
}
