using PrivaLia.AppUIWinForm;
using System;

namespace PrivaLia.AppUIWinForm.Reports
{
	public class SSRSReportSheet : Sheet
	{
	}
}
