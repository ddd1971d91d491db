using PrivaLia.AppUICommon.Application.Binders;
using System;

namespace PrivaLia.AppUICommon.Mapping
{
	public class MapBinder : CVBinder
	{
	}
}
