using PrivaLia.AppUIWinForm;
using System;

namespace PrivaLia.AppUICommon.Mapping
{
	public class MapCatalogGroup : CVCatalogGroup
	{
	}
}
