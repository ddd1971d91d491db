using System;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppUICommon.Application.Binders;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUIWinForm;

namespace PrivaLia.AppUIWinForm.UserAdministration
{
	/// <summary>
	/// Sheet of the user administration binders: the attribute field groups.
	/// </summary>
	public class AttributeConfigSheet : Sheet
	{
		/// <summary>
		/// Creates the sheet.
		/// </summary>
		public AttributeConfigSheet(SchemaController schemaController, BinderController binderController, DataController dataController)
		{
			Name = "Attributes";
			RecordId = -8L;
			InitializeBinderController(binderController);
			InitializeDataController(dataController);
		}

		/// <summary>
		/// Shows the GNAttribute rows the first time the sheet is shown.
		/// </summary>
		public override void Initialize(bool loadInitialContext)
		{
			ConfigTable.Show(this, "GNAttribute");
		}
	}
}
