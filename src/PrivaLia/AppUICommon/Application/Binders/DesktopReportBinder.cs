using System;

namespace PrivaLia.AppUICommon.Application.Binders
{
	public class DesktopReportBinder : CVBinder
	{
	}
}
