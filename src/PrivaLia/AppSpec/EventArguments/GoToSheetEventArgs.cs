using System;

namespace PrivaLia.AppSpec.EventArguments
{
	public class GoToSheetEventArgs : System.EventArgs
	{
		/// <summary>
		/// What is printed once the linked sheet is shown.
		/// </summary>
		public enum PrintOption
		{
			DoNotPrint,
			Print,
			PrintAll
		}
	}
}
