using PrivaLia.Application;
using System;

namespace PrivaLia.AppUIWinForm
{
	public class CVCatalogGroup : CVApplicationItem
	{
	}
}
