using PrivaLia.Application;
using System;

namespace PrivaLia.AppUICommon.Application.Binders
{
	public class CVBinder : CVApplicationItem
	{
	}
}
