using PrivaLia.AppUICommon.Actions;
using System;

namespace PrivaLia.AppUICommon.Actions.ReportActions
{
	public class NewReportAction : BaseAction
	{
	}
}
