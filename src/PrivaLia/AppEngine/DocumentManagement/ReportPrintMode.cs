using System;

namespace PrivaLia.AppEngine.DocumentManagement
{
	public enum ReportPrintMode
	{
	}
}
