using System;
using PrivaLia.Utility.Instrumentation;

namespace PrivaLia.AppUIWinForm.Instrumentation
{
	/// <summary>
	/// Event messages of the WinForms user interface framework.
	/// </summary>
	public static class AppUIWinFormInstrumentor
	{
		/// <summary>
		/// Event manager of the WinForms user interface framework.
		/// </summary>
		public static readonly EventManager AppUIWinFormMessages = new EventManager("AppUIWinForm", "Events of the desktop's binder, sheet and catalog windows");
	}
}
