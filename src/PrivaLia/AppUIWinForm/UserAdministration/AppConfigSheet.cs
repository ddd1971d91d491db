using System;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppUICommon.Application.Binders;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUIWinForm;

namespace PrivaLia.AppUIWinForm.UserAdministration
{
	/// <summary>
	/// Sheet of the user administration binders: the application's configuration settings.
	/// </summary>
	public class AppConfigSheet : Sheet
	{
		/// <summary>
		/// Creates the sheet.
		/// </summary>
		public AppConfigSheet(CVBinder cvBinder, BinderController binderController, RulesEngineController rulesEngineController)
		{
			Name = "Application";
			RecordId = -5L;
			InitializeBinderController(binderController);
			InitializeRulesEngineController(rulesEngineController);
		}

		/// <summary>
		/// Shows the GNAppConfig rows the first time the sheet is shown.
		/// </summary>
		public override void Initialize(bool loadInitialContext)
		{
			ConfigTable.Show(this, "GNAppConfig");
		}
	}
}
