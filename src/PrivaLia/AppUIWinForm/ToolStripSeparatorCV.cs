using System;
using System.Windows.Forms;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Menu separator that remembers whether it was added while its menu opened.
	/// </summary>
	public class ToolStripSeparatorCV : ToolStripSeparator
	{
		private readonly bool wasDynamicallyInserted;

		/// <summary>
		/// Creates a fixed separator.
		/// </summary>
		public ToolStripSeparatorCV() : this(false)
		{
		}

		/// <summary>
		/// Creates a separator; dynamic ones are removed when the menu closes.
		/// </summary>
		public ToolStripSeparatorCV(bool dynamic)
		{
			wasDynamicallyInserted = dynamic;
		}

		/// <summary>
		/// True when the separator was added while its menu opened.
		/// </summary>
		public bool WasDynamicallyInserted
		{
			get { return wasDynamicallyInserted; }
		}
	}
}
