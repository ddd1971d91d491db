using System;

namespace PrivaLia.AppUICommon.Actions
{
	public class DashboardManagerAction : BaseAction
	{
	}
}
