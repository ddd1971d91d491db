using System;
using PrivaLia.AppSpec.Framework;

namespace PrivaLia.AppSpec.EventArguments
{
	public class GoToSheetEventArgs : System.EventArgs
	{
		/// <summary>
		/// A request to show the sheet of the binder on the record whose field of the table has the value.
		/// </summary>
		public GoToSheetEventArgs(SheetNavigation navigation)
		{
			Navigation = navigation;
		}

		/// <summary>The binder, the sheet and the record (table, field and value may be empty).</summary>
		public SheetNavigation Navigation { get; private set; }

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
