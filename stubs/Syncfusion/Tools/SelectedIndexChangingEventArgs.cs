// Stand-in for Syncfusion.Windows.Forms.Tools.SelectedIndexChangingEventArgs, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A tab control's selection about to move to another tab; set Cancel to keep the current one.
	/// </summary>
	public class SelectedIndexChangingEventArgs : System.ComponentModel.CancelEventArgs
	{
		private readonly int newSelectedIndex;

		/// <summary>
		/// Data for a change to a tab index.
		/// </summary>
		public SelectedIndexChangingEventArgs(int newSelectedIndex)
		{
			this.newSelectedIndex = newSelectedIndex;
		}

		/// <summary>
		/// Index (in TabPages) of the tab about to be selected.
		/// </summary>
		public int NewSelectedIndex
		{
			get { return newSelectedIndex; }
		}
	}
}
