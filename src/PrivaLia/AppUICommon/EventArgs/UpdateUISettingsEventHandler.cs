/*
 * Handler signature for events that carry UISettingsEventArgs.
 */
using System;

namespace PrivaLia.AppUICommon.EventArgs
{
	public delegate void UpdateUISettingsEventHandler(object sender, UISettingsEventArgs e);
}
