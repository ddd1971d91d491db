using System;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppUICommon.Application.Binders;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUIWinForm;

namespace PrivaLia.AppUIWinForm.UserAdministration
{
	/// <summary>
	/// Sheet of the user administration binders: the letter templates.
	/// </summary>
	public class LetterConfigSheet : Sheet
	{
		/// <summary>
		/// Creates the sheet.
		/// </summary>
		public LetterConfigSheet(CVBinder cvBinder, BinderController binderController, RulesEngineController rulesEngineController)
		{
			Name = "Letters";
			RecordId = -6L;
			InitializeBinderController(binderController);
			InitializeRulesEngineController(rulesEngineController);
		}

		/// <summary>
		/// Loads what the sheet edits the first time it is shown.
		/// </summary>
		public override void Initialize(bool loadInitialContext)
		{
			// The letter templates are kept on the application server (later pass).
			throw new NotImplementedException();
		}
	}
}
