/*
 * Handler signature for events that carry ApplicationItemStatusEventArgs.
 */
using PrivaLia.AppUICommon.EventArgs;
using System;

namespace PrivaLia.AppUICommon
{
	public delegate void ApplicationItemStatusEventHandler(object sender, ApplicationItemStatusEventArgs e);
}
