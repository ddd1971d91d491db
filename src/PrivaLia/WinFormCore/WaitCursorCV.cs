using System;
using System.Windows.Forms;

namespace PrivaLia.WinFormCore
{
	/// <summary>
	/// Shows the wait cursor for the lifetime of a using block, then restores the previous one.
	/// </summary>
	public class WaitCursorCV : IDisposable
	{
		private readonly Cursor previousCursor;

		public WaitCursorCV()
		{
			previousCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
		}

		public void Dispose()
		{
			Cursor.Current = previousCursor;
		}
	}
}
