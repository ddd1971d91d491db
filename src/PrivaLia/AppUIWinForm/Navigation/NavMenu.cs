using System;
using System.Windows.Forms;

namespace PrivaLia.AppUIWinForm.Navigation
{
	/// <summary>
	/// Context menu of the navigation panel; the panel fills it for the item under the pointer
	/// each time it opens.
	/// </summary>
	public class NavMenu : ContextMenuStrip
	{
		/// <summary>
		/// Creates the menu of the main form's navigation panel.
		/// </summary>
		public NavMenu(Form mainForm)
		{
			if (mainForm == null)
			{
				throw new ArgumentNullException("mainForm");
			}
		}
	}
}
