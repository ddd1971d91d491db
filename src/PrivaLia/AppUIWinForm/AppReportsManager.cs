using PrivaLia.Application.Reports;
using System;

namespace PrivaLia.AppUIWinForm
{
	public class AppReportsManager : CVReportsManager
	{
	}
}
