using PrivaLia.AppSpec;
using System;

namespace PrivaLia.AppSpec.Reports
{
	public class ReportSpec : AppObject
	{
	}
}
