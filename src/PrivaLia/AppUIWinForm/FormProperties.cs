using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Size, location and window state of a separate binder window, kept in the layout settings.
	/// </summary>
	[Serializable]
	public class FormProperties
	{
		private Size size;
		private Point location;
		private FormWindowState windowState;

		/// <summary>
		/// Records a window's size, location and state.
		/// </summary>
		public FormProperties(Size size, Point location, FormWindowState windowState)
		{
			this.size = size;
			this.location = location;
			this.windowState = windowState;
		}

		/// <summary>
		/// The window size.
		/// </summary>
		public Size Size
		{
			get { return size; }
		}

		/// <summary>
		/// The window location.
		/// </summary>
		public Point Location
		{
			get { return location; }
		}

		/// <summary>
		/// The window state.
		/// </summary>
		public FormWindowState WindowState
		{
			get { return windowState; }
		}
	}
}
