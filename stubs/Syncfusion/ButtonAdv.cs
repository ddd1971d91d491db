// Stand-in for Syncfusion.Windows.Forms.ButtonAdv, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// A push button whose look is chosen by <see cref="Appearance"/> (Office 2000 or Metro).
	/// </summary>
	public class ButtonAdv : System.Windows.Forms.Button
	{
		private static readonly Color MetroColor = Color.FromArgb(22, 165, 220);

		private ButtonAppearance appearance = ButtonAppearance.Office2000;
		private ButtonAdvBorderStyle borderStyleAdv = ButtonAdvBorderStyle.Flat;
		private bool useVisualStyle = true;

		/// <summary>
		/// Creates a button with the Office 2000 look.
		/// </summary>
		public ButtonAdv()
		{
			ApplyAppearance();
		}

		/// <summary>
		/// The look of the button: Office2000 is a raised standard button, Metro a flat button in
		/// the accent color with white text.
		/// </summary>
		public ButtonAppearance Appearance
		{
			get { return appearance; }
			set
			{
				appearance = value;
				ApplyAppearance();
			}
		}

		/// <summary>
		/// The border drawn around the button when it is flat.
		/// </summary>
		public ButtonAdvBorderStyle BorderStyleAdv
		{
			get { return borderStyleAdv; }
			set
			{
				borderStyleAdv = value;
				ApplyAppearance();
			}
		}

		/// <summary>
		/// When true the system theme draws the button and the appearance colors are not used.
		/// </summary>
		public bool UseVisualStyle
		{
			get { return useVisualStyle; }
			set
			{
				useVisualStyle = value;
				ApplyAppearance();
			}
		}

		private void ApplyAppearance()
		{
			if (useVisualStyle)
			{
				FlatStyle = FlatStyle.System;
				return;
			}

			switch (appearance)
			{
				case ButtonAppearance.Metro:
					FlatStyle = FlatStyle.Flat;
					BackColor = MetroColor;
					ForeColor = Color.White;
					FlatAppearance.BorderColor = MetroColor;
					FlatAppearance.MouseOverBackColor = ControlPaint.Light(MetroColor);
					FlatAppearance.MouseDownBackColor = ControlPaint.Dark(MetroColor);
					break;
				default:
					FlatStyle = FlatStyle.Standard;
					BackColor = SystemColors.Control;
					ForeColor = SystemColors.ControlText;
					FlatAppearance.BorderColor = SystemColors.ControlDark;
					break;
			}
			if (borderStyleAdv == ButtonAdvBorderStyle.Flat)
			{
				FlatAppearance.BorderSize = 1;
			}
		}
	}
}
