// Stand-in for Syncfusion.Windows.Forms.Tools.ProvideGraphicsItemsEventArgs, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Drawing;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Lets a handler supply the brush that paints a docked window's caption.
	/// </summary>
	public class ProvideGraphicsItemsEventArgs : System.EventArgs
	{
		private readonly bool isActiveCaption;
		private readonly Rectangle captionBounds;

		/// <summary>
		/// Data for a caption about to be painted.
		/// </summary>
		public ProvideGraphicsItemsEventArgs(bool isActiveCaption, Rectangle captionBounds, Brush captionBackground)
		{
			this.isActiveCaption = isActiveCaption;
			this.captionBounds = captionBounds;
			CaptionBackground = captionBackground;
		}

		/// <summary>
		/// True when the caption belongs to the window that has the focus.
		/// </summary>
		public bool IsActiveCaption
		{
			get { return isActiveCaption; }
		}

		/// <summary>
		/// The caption's rectangle in the window's coordinates.
		/// </summary>
		public Rectangle CaptionBounds
		{
			get { return captionBounds; }
		}

		/// <summary>
		/// The brush that fills the caption; a handler may replace it.
		/// </summary>
		public Brush CaptionBackground { get; set; }
	}
}
