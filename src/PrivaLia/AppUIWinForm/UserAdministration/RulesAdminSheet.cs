using System;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppUICommon.Application.Binders;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUIWinForm;

namespace PrivaLia.AppUIWinForm.UserAdministration
{
	/// <summary>
	/// Sheet of the user administration binders: the rules with their conditions and outcomes.
	/// </summary>
	public class RulesAdminSheet : Sheet
	{
		/// <summary>
		/// Creates the sheet.
		/// </summary>
		public RulesAdminSheet(BinderController binderController, RulesEngineController rulesEngineController)
		{
			Name = "Rules";
			RecordId = AppRights.RulesAdminSheetCategory;
			InitializeBinderController(binderController);
			InitializeRulesEngineController(rulesEngineController);
		}

		/// <summary>
		/// Loads what the sheet edits the first time it is shown.
		/// </summary>
		public override void Initialize(bool loadInitialContext)
		{
			// The rules with their conditions and outcomes are kept on the application server (later pass).
			throw new NotImplementedException();
		}
	}
}
