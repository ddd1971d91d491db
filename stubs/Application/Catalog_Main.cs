// Stand-in for the customer application assembly PrivaLia.Application.dll: its one catalog group.
using PrivaLia.AppUIWinForm;

namespace PrivaLia.AppUICommon.Catalogs
{
	/// <summary>
	/// The application's catalog group: it lists the People and Codes binders.
	/// </summary>
	public class Catalog_Main : CVCatalogGroup
	{
		public Catalog_Main()
		{
			RecordId = 1;
			Name = "Main";
			ObjectName = "Main";
			ClassName = "Catalog_Main";
			BinderList.Add("Binder_People");
			BinderList.Add("Binder_Codes");
		}
	}
}
