using PrivaLia.AppUIWinForm;

namespace PrivaLia.AppClient
{
	// there is no reason for users of the desktop client to see the toolbar.  Providing
	// our own class allows us to specify Binders and SheetBases specific to the 
	// desktop
	public class AppClientPrintManager : AppPrintManager
	{
		/// <summary>
		/// Print manager that prints the client's active binder and sheet.
		/// </summary>
		public AppClientPrintManager()
		{
		}

		protected override Binder GetBinder()
		{
			return PrivaLiaAppClient.GetActiveBinder();
		}

		protected override SheetBase GetSheet()
		{
			return PrivaLiaAppClient.GetActiveSheet();
		}
	}
}
