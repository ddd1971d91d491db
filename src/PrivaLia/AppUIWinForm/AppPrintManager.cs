using System;

namespace PrivaLia.AppUIWinForm
{
	public abstract class AppPrintManager
	{
		protected virtual Binder GetBinder()
		{
			throw new NotImplementedException();
		}

		protected virtual SheetBase GetSheet()
		{
			throw new NotImplementedException();
		}
	}
}
