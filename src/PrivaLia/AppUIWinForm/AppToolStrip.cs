using System;
using System.Windows.Forms;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Tool strip whose action buttons refresh their state from their actions whenever the program
	/// goes idle, so that they show it as menu items do when their menu opens.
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
		/// Starts refreshing the buttons whenever the program goes idle.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			System.Windows.Forms.Application.Idle += OnIdle;
		}

		/// <summary>
		/// Stops refreshing the buttons.
		/// </summary>
		protected override void OnHandleDestroyed(EventArgs e)
		{
			System.Windows.Forms.Application.Idle -= OnIdle;
			base.OnHandleDestroyed(e);
		}

		private void OnIdle(object sender, EventArgs e)
		{
			// Mono raises Idle for every thread's message loop: only the strip's own thread refreshes.
			if (!InvokeRequired)
			{
				DetermineState();
			}
		}
	}
}
