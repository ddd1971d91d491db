using System;

namespace PrivaLia.Utility.EventArgs
{
	public class UpdateHelpEventArgs : System.EventArgs
	{
	}
}
