using System;

namespace PrivaLia.AppUIWinForm
{
	public static class SpellCheck
	{
	}
}
