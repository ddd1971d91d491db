using System;
using System.Drawing;

namespace PrivaLia.WinFormCore
{
	/// <summary>
	/// Fonts shared by the client's windows.
	/// </summary>
	public static class WinFormsUtil
	{
		private static Font boldAppClientTabFont;
		private static Font smallBoldAppClientFont;

		/// <summary>
		/// Bold font for tab and docked-window captions.
		/// </summary>
		public static Font BoldAppClientTabFont
		{
			get
			{
				if (boldAppClientTabFont == null)
				{
					boldAppClientTabFont = new Font(SystemFonts.DefaultFont.FontFamily, 8.25f, FontStyle.Bold);
				}
				return boldAppClientTabFont;
			}
		}

		/// <summary>
		/// Small bold font, e.g. for tree nodes that start a group.
		/// </summary>
		public static Font SmallBoldAppClientFont
		{
			get
			{
				if (smallBoldAppClientFont == null)
				{
					smallBoldAppClientFont = new Font(SystemFonts.DefaultFont.FontFamily, 7.5f, FontStyle.Bold);
				}
				return smallBoldAppClientFont;
			}
		}
	}
}
