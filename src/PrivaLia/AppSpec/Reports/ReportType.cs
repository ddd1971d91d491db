using System;

namespace PrivaLia.AppSpec.Reports
{
	public enum ReportType
	{
	}
}
