// Stand-in for Syncfusion.Windows.Forms.Tools.OneNoteStyleFlatTabsRenderer, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Draws tabs the way OneNote does: flat, slanted tabs, each in a color of its own, the
	/// selected one in front and in bold. A tab control uses it when its tab style is this type.
	/// </summary>
	public class OneNoteStyleFlatTabsRenderer
	{
		private static readonly Color[] TabColors =
		{
			Color.FromArgb(145, 186, 174), Color.FromArgb(246, 176, 120), Color.FromArgb(155, 187, 227),
			Color.FromArgb(213, 164, 187), Color.FromArgb(180, 158, 222), Color.FromArgb(238, 149, 151),
			Color.FromArgb(183, 201, 151), Color.FromArgb(255, 216, 105),
		};

		/// <summary>
		/// Creates the renderer.
		/// </summary>
		public OneNoteStyleFlatTabsRenderer()
		{
		}

		/// <summary>
		/// Draws one tab in its bounds.
		/// </summary>
		internal void DrawTab(Graphics graphics, Rectangle bounds, string text, Font font, bool selected, int index)
		{
			Color color = TabColors[index % TabColors.Length];
			if (!selected)
			{
				color = ControlPaint.Light(color, 0.5f);
			}
			int slant = Math.Min(bounds.Height / 2, 8);
			Point[] outline =
			{
				new Point(bounds.Left, bounds.Bottom),
				new Point(bounds.Left + slant, bounds.Top + 1),
				new Point(bounds.Right - 2, bounds.Top + 1),
				new Point(bounds.Right, bounds.Top + 3),
				new Point(bounds.Right, bounds.Bottom),
			};
			SmoothingMode oldMode = graphics.SmoothingMode;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			using (SolidBrush brush = new SolidBrush(color))
			{
				graphics.FillPolygon(brush, outline);
			}
			using (Pen pen = new Pen(selected ? SystemColors.ControlDarkDark : SystemColors.ControlDark))
			{
				graphics.DrawPolygon(pen, outline);
			}
			graphics.SmoothingMode = oldMode;
			using (Font textFont = selected ? new Font(font, FontStyle.Bold) : null)
			{
				Rectangle textBounds = new Rectangle(bounds.Left + slant, bounds.Top, bounds.Width - slant, bounds.Height);
				TextRenderer.DrawText(graphics, text, textFont ?? font, textBounds, SystemColors.ControlText,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
			}
		}
	}
}
