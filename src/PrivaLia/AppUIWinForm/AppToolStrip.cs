using System;
using System.Windows.Forms;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Tool strip whose action buttons refresh their state from their actions whenever the pointer
	/// enters the strip.
	/// </summary>
	public class AppToolStrip : ToolStrip
	{
		private bool office12Mode;

		/// <summary>
		/// True draws the strip in the Office style (professional renderer), false in the system style.
		/// </summary>
		public bool Office12Mode
		{
			get { return office12Mode; }
			set
			{
				office12Mode = value;
				RenderMode = value ? ToolStripRenderMode.Professional : ToolStripRenderMode.System;
			}
		}

		/// <summary>
		/// Updates every action button from its action.
		/// </summary>
		public void DetermineState()
		{
			foreach (ToolStripItem item in Items)
			{
				AppToolStripActionButton button = item as AppToolStripActionButton;
				if (button != null)
				{
					button.DetermineState();
				}
			}
		}

		/// <summary>
		/// Refreshes the buttons before the user can click one.
		/// </summary>
		protected override void OnMouseEnter(System.EventArgs e)
		{
			base.OnMouseEnter(e);
			DetermineState();
		}
	}
}
