// Stand-in for AxMAGVIEWLib.AxMagView, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace AxMAGVIEWLib
{
	/// <summary>
	/// The document viewer (an ActiveX host). This stand-in shows the file named by DataPath when it is an image
	/// (first page, scaled to fit), and otherwise the file's name and why it cannot be shown.
	/// </summary>
	public class AxMagView : Control, ISupportInitialize
	{
		private string dataPath;
		private Image document;
		private string message = string.Empty;

		/// <summary>
		/// An empty viewer.
		/// </summary>
		public AxMagView()
		{
			BackColor = SystemColors.AppWorkspace;
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
		}

		/// <summary>
		/// The ActiveX control's saved state from the form's resources; may be null, the stand-in keeps no state in it.
		/// </summary>
		[Browsable(false)]
		public AxHost.State OcxState { get; set; }

		/// <summary>
		/// The path of the document file to show.
		/// </summary>
		public string DataPath
		{
			get { return dataPath; }
			set
			{
				dataPath = value;
				LoadDocument();
			}
		}

		/// <summary>
		/// Starts designer initialisation.
		/// </summary>
		public void BeginInit()
		{
		}

		/// <summary>
		/// Ends designer initialisation.
		/// </summary>
		public void EndInit()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && document != null)
			{
				document.Dispose();
				document = null;
			}
			base.Dispose(disposing);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle area = ClientRectangle;
			area.Inflate(-8, -8);
			if (area.Width <= 0 || area.Height <= 0)
			{
				return;
			}
			if (document != null)
			{
				float scale = Math.Min((float)area.Width / document.Width, (float)area.Height / document.Height);
				int width = (int)(document.Width * scale);
				int height = (int)(document.Height * scale);
				Rectangle target = new Rectangle(area.Left + (area.Width - width) / 2, area.Top + (area.Height - height) / 2, width, height);
				e.Graphics.FillRectangle(Brushes.White, target);
				e.Graphics.DrawImage(document, target);
			}
			else if (message.Length > 0)
			{
				using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
				using (Brush brush = new SolidBrush(SystemColors.ControlLightLight))
				{
					e.Graphics.DrawString(message, Font, brush, area, format);
				}
			}
		}

		private void LoadDocument()
		{
			if (document != null)
			{
				document.Dispose();
				document = null;
			}
			message = string.Empty;
			if (!string.IsNullOrEmpty(dataPath))
			{
				if (!File.Exists(dataPath))
				{
					message = string.Format("{0}\r\nThe file does not exist.", dataPath);
				}
				else
				{
					try
					{
						// Read through a copy, so that the file is not held open while it is shown.
						using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(dataPath)))
						using (Image image = Image.FromStream(stream))
						{
							document = new Bitmap(image);
						}
					}
					catch (ArgumentException)
					{
						message = string.Format("{0}\r\nThe file is not an image this viewer can show.", dataPath);
					}
					catch (OutOfMemoryException)
					{
						message = string.Format("{0}\r\nThe file is not an image this viewer can show.", dataPath);
					}
				}
			}
			Invalidate();
		}
	}
}
