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
		/// Shows the GNLetter rows the first time the sheet is shown.
		/// </summary>
		public override void Initialize(bool loadInitialContext)
		{
			ConfigTable.Show(this, "GNLetter");
		}
	}
}
