using System;

namespace PrivaLia.AppUICommon.EventArgs
{
	public class UISettingsEventArgs : System.EventArgs
	{
	}
}
