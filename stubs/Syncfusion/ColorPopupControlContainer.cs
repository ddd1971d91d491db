// Stand-in for Syncfusion.Windows.Forms.ColorPopupControlContainer, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// A popup container holding a <see cref="ColorUIControl"/> to pick a color from.
	/// </summary>
	public class ColorPopupControlContainer : PopupControlContainer
	{
		private readonly ColorUIControl colorUIControl = new ColorUIControl();

		/// <summary>
		/// Creates the popup with its color palette.
		/// </summary>
		public ColorPopupControlContainer()
		{
			colorUIControl.Dock = DockStyle.Fill;
			Controls.Add(colorUIControl);
			Size = new Size(colorUIControl.Width + 2, colorUIControl.Height + 2);
		}

		/// <summary>
		/// The palette control inside the popup.
		/// </summary>
		public ColorUIControl ColorUIControl
		{
			get { return colorUIControl; }
		}

		/// <summary>
		/// The palette the popup shows.
		/// </summary>
		public ColorUISelectedGroup SelectedColorGroup
		{
			get { return colorUIControl.SelectedGroup; }
			set { colorUIControl.SelectedGroup = value; }
		}

		/// <summary>
		/// The color selected in the palette.
		/// </summary>
		public Color SelectedColor
		{
			get { return colorUIControl.SelectedColor; }
			set { colorUIControl.SelectedColor = value; }
		}
	}
}
