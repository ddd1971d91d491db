// Stand-in for the customer application assembly PrivaLia.Application.dll: its configuration catalog group.
using PrivaLia.AppUIWinForm;

namespace PrivaLia.AppUICommon.Catalogs
{
	/// <summary>
	/// The "Configuration" group: the desktop adds the user administration (and rules) binders to it.
	/// </summary>
	public class Catalog_Configuration : CVCatalogGroup
	{
		public Catalog_Configuration()
		{
			RecordId = 6;
			Name = "Configuration";
			ObjectName = "Configuration";
			ClassName = "Catalog_Configuration";
		}
	}
}
