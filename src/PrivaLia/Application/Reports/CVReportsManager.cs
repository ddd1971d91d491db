using System;

namespace PrivaLia.Application.Reports
{
	public class CVReportsManager
	{
	}
}
