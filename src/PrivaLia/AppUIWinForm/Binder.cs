using System;

namespace PrivaLia.AppUIWinForm
{
	public class Binder
	{
	}
}
