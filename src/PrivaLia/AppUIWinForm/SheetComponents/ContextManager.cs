using System;

namespace PrivaLia.AppUIWinForm.SheetComponents
{
	public class ContextManager
	{
	}
}
