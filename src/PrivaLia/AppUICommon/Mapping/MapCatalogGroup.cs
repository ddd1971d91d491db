using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppUIWinForm;
using PrivaLia.Utility;
using System;

namespace PrivaLia.AppUICommon.Mapping
{
	/// <summary>
	/// The catalog group of all maps.
	/// </summary>
	public class MapCatalogGroup : CVCatalogGroup
	{
		/// <summary>
		/// The maps' catalog group, laid out by its setting.
		/// </summary>
		public MapCatalogGroup(CatalogGroupSetting catalogGroupSetting)
			: base(catalogGroupSetting, CatalogGroupType.Map)
		{
		}
	}
}
