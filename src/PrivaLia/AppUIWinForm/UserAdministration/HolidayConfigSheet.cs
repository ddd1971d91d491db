using System;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppUICommon.Application.Binders;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUIWinForm;

namespace PrivaLia.AppUIWinForm.UserAdministration
{
	/// <summary>
	/// Sheet of the user administration binders: the holiday calendars.
	/// </summary>
	public class HolidayConfigSheet : Sheet
	{
		/// <summary>
		/// Creates the sheet.
		/// </summary>
		public HolidayConfigSheet(CVBinder cvBinder, BinderController binderController, RulesEngineController rulesEngineController)
		{
			Name = "Holidays";
			RecordId = -7L;
			InitializeBinderController(binderController);
			InitializeRulesEngineController(rulesEngineController);
		}

		/// <summary>
		/// Shows the GNHoliday rows the first time the sheet is shown.
		/// </summary>
		public override void Initialize(bool loadInitialContext)
		{
			ConfigTable.Show(this, "GNHoliday");
		}
	}
}
