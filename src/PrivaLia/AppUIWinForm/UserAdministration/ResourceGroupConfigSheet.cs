using System;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppUICommon.Application.Binders;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUIWinForm;

namespace PrivaLia.AppUIWinForm.UserAdministration
{
	/// <summary>
	/// Sheet of the user administration binders: the resource groups and their members.
	/// </summary>
	public class ResourceGroupConfigSheet : Sheet
	{
		/// <summary>
		/// Creates the sheet.
		/// </summary>
		public ResourceGroupConfigSheet(SecurityController securityController, BinderController binderController, DataController dataController)
		{
			Name = "Resource Groups";
			RecordId = -9L;
			InitializeBinderController(binderController);
			InitializeDataController(dataController);
		}

		/// <summary>
		/// Shows the GNResourceGroup rows the first time the sheet is shown.
		/// </summary>
		public override void Initialize(bool loadInitialContext)
		{
			ConfigTable.Show(this, "GNResourceGroup");
		}
	}
}
