// Stand-in for Syncfusion.Drawing.BrushInfo, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Drawing;

namespace Syncfusion.Drawing
{
	/// <summary>
	/// Describes how a background is filled; here a solid color.
	/// </summary>
	public class BrushInfo
	{
		private readonly Color backColor;

		/// <summary>
		/// A solid fill in the given color.
		/// </summary>
		public BrushInfo(Color color)
		{
			backColor = color;
		}

		/// <summary>
		/// The fill color.
		/// </summary>
		internal Color BackColor
		{
			get { return backColor; }
		}

		/// <summary>
		/// Fills a rectangle with this brush.
		/// </summary>
		internal void Fill(Graphics graphics, Rectangle bounds)
		{
			using (SolidBrush brush = new SolidBrush(backColor))
			{
				graphics.FillRectangle(brush, bounds);
			}
		}
	}
}
