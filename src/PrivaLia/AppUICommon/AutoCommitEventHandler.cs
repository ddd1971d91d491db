/*
 * Handler signature for events that carry CommitDataEventArgs.
 */
using System;
using PrivaLia.EventArguments;

namespace PrivaLia.AppUICommon
{
	public delegate void AutoCommitEventHandler(object sender, CommitDataEventArgs e);
}
