using System;

namespace PrivaLia.AppUICommon.Application.Binders
{
	public class DashboardBinder : CVBinder
	{
	}
}
