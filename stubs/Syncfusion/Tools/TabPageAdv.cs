// Stand-in for Syncfusion.Windows.Forms.Tools.TabPageAdv, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A tab page whose tab can be hidden (<see cref="TabVisible"/>) without losing its place in
	/// its <see cref="TabControlAdv"/>.
	/// </summary>
	public class TabPageAdv : System.Windows.Forms.TabPage
	{
		private bool tabVisible = true;
		private TabControlAdv owner;

		/// <summary>
		/// Creates a page.
		/// </summary>
		public TabPageAdv()
		{
		}

		/// <summary>
		/// Whether the page's tab is shown. A hidden page leaves the tab control's TabPages and
		/// comes back at its old place when shown again; a page outside a TabControlAdv only
		/// remembers the setting.
		/// </summary>
		public bool TabVisible
		{
			get { return tabVisible; }
			set
			{
				if (tabVisible == value)
				{
					return;
				}
				tabVisible = value;
				TabControlAdv tabControl = Parent as TabControlAdv ?? owner;
				if (tabControl != null && !tabControl.IsDisposed)
				{
					owner = tabControl;
					tabControl.SetTabVisible(this, value);
				}
			}
		}
	}
}
