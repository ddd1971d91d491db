/*
 * Handler signature for events that carry plain EventArgs.
 */
using System;

namespace PrivaLia.AppUICommon
{
	public delegate void UIActivityCompletedHandler(object sender, System.EventArgs e);
}
