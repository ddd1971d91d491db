using System;

namespace PrivaLia.Application.Reports
{
	public enum ReportExportType
	{
	}
}
