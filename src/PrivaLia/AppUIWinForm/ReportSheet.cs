using System;

namespace PrivaLia.AppUIWinForm
{
	public class ReportSheet : Sheet
	{
	}
}
