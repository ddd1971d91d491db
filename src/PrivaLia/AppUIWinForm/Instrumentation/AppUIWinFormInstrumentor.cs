using System;

namespace PrivaLia.AppUIWinForm.Instrumentation
{
	public static class AppUIWinFormInstrumentor
	{
	}
}
