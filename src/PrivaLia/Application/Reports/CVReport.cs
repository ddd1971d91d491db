using PrivaLia.Application;
using System;

namespace PrivaLia.Application.Reports
{
	public class CVReport : CVApplicationItem
	{
	}
}
