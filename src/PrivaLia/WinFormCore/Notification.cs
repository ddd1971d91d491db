using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrivaLia.WinFormCore
{
	/// <summary>
	/// A small borderless popup that shows a message for a while and then hides itself, like a splash panel.
	/// Its table layout has two columns: an icon and the message in rows 0 and 1; row 2 is left for extras
	/// that subclasses add (they also grow the height to fit them).
	/// </summary>
	public class Notification : Form
	{
		/// <summary>
		/// The popup's layout: 2 columns; row 0 icon and caption, row 1 the message, row 2 for extras.
		/// </summary>
		protected TableLayoutPanel tableLayout;

		private readonly Label captionLabel;
		private readonly Label messageLabel;
		private readonly Timer closeTimer;
		private readonly Timer fadeTimer;
		private int timerInterval = 5000;
		private bool showAnimation = true;

		/// <summary>
		/// Builds the popup; it is shown with ShowSplash or one of the ShowNotification overloads.
		/// </summary>
		public Notification()
		{
			tableLayout = new TableLayoutPanel();
			captionLabel = new Label();
			messageLabel = new Label();
			closeTimer = new Timer();
			fadeTimer = new Timer();
			PictureBox iconBox = new PictureBox();

			SuspendLayout();
			tableLayout.SuspendLayout();

			iconBox.Image = SystemIcons.Information.ToBitmap();
			iconBox.SizeMode = PictureBoxSizeMode.CenterImage;
			iconBox.Size = new Size(32, 32);
			iconBox.Margin = new Padding(2);

			captionLabel.Text = "PrivaLia";
			captionLabel.AutoSize = false;
			captionLabel.Dock = DockStyle.Fill;
			captionLabel.TextAlign = ContentAlignment.MiddleLeft;
			captionLabel.Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold);

			messageLabel.AutoSize = false;
			messageLabel.Dock = DockStyle.Fill;
			messageLabel.TextAlign = ContentAlignment.MiddleCenter;
			messageLabel.Click += OnMessageClick;

			tableLayout.ColumnCount = 2;
			tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40f));
			tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			tableLayout.RowCount = 3;
			tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 36f));
			tableLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			tableLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			tableLayout.Dock = DockStyle.Fill;
			tableLayout.BackColor = Color.Transparent;
			tableLayout.Controls.Add(iconBox, 0, 0);
			tableLayout.Controls.Add(captionLabel, 1, 0);
			tableLayout.Controls.Add(messageLabel, 0, 1);
			tableLayout.SetColumnSpan(messageLabel, 2);

			closeTimer.Tick += OnCloseTimerTick;
			fadeTimer.Interval = 40;
			fadeTimer.Tick += OnFadeTimerTick;

			AutoScaleMode = AutoScaleMode.None;
			BackColor = SystemColors.Info;
			ForeColor = SystemColors.InfoText;
			FormBorderStyle = FormBorderStyle.FixedSingle;
			ControlBox = false;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			TopMost = true;
			Text = string.Empty;
			Size = new Size(250, 110);
			Padding = new Padding(4);
			Controls.Add(tableLayout);

			tableLayout.ResumeLayout(false);
			ResumeLayout(false);
		}

		#region Events
		/// <summary>
		/// Raised just before the popup shows; setting Cancel keeps it hidden.
		/// </summary>
		public event CancelEventHandler BeforeSplash;
		#endregion

		#region Properties
		/// <summary>
		/// How long the popup stays, in milliseconds; -1 (or any value below 1) keeps it until HideSplash.
		/// </summary>
		public int TimerInterval
		{
			get { return timerInterval; }
			set { timerInterval = value; }
		}

		/// <summary>
		/// Whether the popup fades in.
		/// </summary>
		public bool ShowAnimation
		{
			get { return showAnimation; }
			set { showAnimation = value; }
		}

		/// <summary>
		/// Whether the popup waits while the mouse is over it instead of closing on time.
		/// </summary>
		public bool SuspendAutoCloseWhenMouseOver { get; set; }

		/// <summary>
		/// The message shown.
		/// </summary>
		public string NotificationText
		{
			get { return messageLabel.Text; }
			set { messageLabel.Text = value; }
		}

		/// <summary>
		/// The popup shows without taking the focus from the window the user works in.
		/// </summary>
		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Shows the popup with its top left corner at location (kept on the screen), unless BeforeSplash cancels.
		/// </summary>
		public void ShowSplash(Point location)
		{
			CancelEventArgs args = new CancelEventArgs();
			OnBeforeSplash(args);
			if (args.Cancel)
			{
				return;
			}

			Rectangle area = Screen.FromPoint(location).WorkingArea;
			int x = Math.Max(area.Left, Math.Min(location.X, area.Right - Width));
			int y = Math.Max(area.Top, Math.Min(location.Y, area.Bottom - Height));
			Location = new Point(x, y);

			closeTimer.Stop();
			fadeTimer.Stop();
			if (showAnimation)
			{
				Opacity = 0.1;
				fadeTimer.Start();
			}
			else
			{
				Opacity = 1.0;
			}
			if (!Visible)
			{
				Show();
			}
			BringToFront();

			if (timerInterval > 0)
			{
				closeTimer.Interval = timerInterval;
				closeTimer.Start();
			}
		}

		/// <summary>
		/// Hides the popup at once.
		/// </summary>
		public void HideSplash()
		{
			closeTimer.Stop();
			fadeTimer.Stop();
			if (!IsDisposed)
			{
				Hide();
			}
		}

		/// <summary>
		/// True while the popup is on the screen.
		/// </summary>
		public bool IsShowing()
		{
			return !IsDisposed && Visible;
		}

		/// <summary>
		/// Shows text in the bottom right corner of the screen.
		/// </summary>
		public void ShowNotification(string text)
		{
			ShowNotification(SplashAlignment.RightBottom, text);
		}

		/// <summary>
		/// Shows text at the given place on the screen that holds the mouse pointer.
		/// </summary>
		public void ShowNotification(SplashAlignment alignment, string text)
		{
			NotificationText = text;
			Rectangle area = Screen.FromPoint(Cursor.Position).WorkingArea;
			Point location;
			switch (alignment)
			{
				case SplashAlignment.Center:
					location = new Point(area.Left + (area.Width - Width) / 2, area.Top + (area.Height - Height) / 2);
					break;
				default:
					location = new Point(area.Right - Width, area.Bottom - Height);
					break;
			}
			ShowSplash(location);
		}

		/// <summary>
		/// Shows text with the popup's corner at location.
		/// </summary>
		public void ShowNotification(Point location, string text)
		{
			NotificationText = text;
			ShowSplash(location);
		}

		/// <summary>
		/// Raises BeforeSplash.
		/// </summary>
		protected virtual void OnBeforeSplash(CancelEventArgs e)
		{
			CancelEventHandler handler = BeforeSplash;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				closeTimer.Dispose();
				fadeTimer.Dispose();
			}
			base.Dispose(disposing);
		}

		private void OnCloseTimerTick(object sender, System.EventArgs e)
		{
			if (SuspendAutoCloseWhenMouseOver && Visible && Bounds.Contains(Cursor.Position))
			{
				// Asks again shortly; the popup closes once the mouse has left it.
				closeTimer.Interval = 500;
				return;
			}
			HideSplash();
		}

		private void OnFadeTimerTick(object sender, System.EventArgs e)
		{
			double next = Opacity + 0.15;
			if (next >= 1.0)
			{
				Opacity = 1.0;
				fadeTimer.Stop();
			}
			else
			{
				Opacity = next;
			}
		}

		private void OnMessageClick(object sender, System.EventArgs e)
		{
			HideSplash();
		}
		#endregion
	}
}
