using System;

namespace PrivaLia.AppUIWinForm
{
	public class Sheet : SheetBase
	{
	}
}
