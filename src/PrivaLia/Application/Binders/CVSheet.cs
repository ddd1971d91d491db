using PrivaLia.Application;
using System;

namespace PrivaLia.Application.Binders
{
	public class CVSheet : CVApplicationItem
	{
	}
}
