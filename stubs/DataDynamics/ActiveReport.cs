// Stand-in for DataDynamics.ActiveReports.ActiveReport, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace DataDynamics.ActiveReports
{
	public class ActiveReport
	{
	}
}
