// Stand-in for eSign.eSignControlClass, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace eSign
{
	/// <summary>
	/// The signature pad. The real pad is a device; this stand-in captures the signature with the mouse in a modal
	/// window (Clear, OK, Cancel) and renders the strokes into an image of the requested size.
	/// </summary>
	public class eSignControlClass
	{
		private readonly List<List<Point>> strokes = new List<List<Point>>();
		private Size padSize = new Size(400, 200);
		private bool signed;

		/// <summary>
		/// Opens the pad and waits until the signer accepts (OK) or cancels.
		/// </summary>
		public void StartSign()
		{
			strokes.Clear();
			signed = false;
			using (SignatureForm form = new SignatureForm(padSize))
			{
				if (form.ShowDialog() == DialogResult.OK && form.Strokes.Count > 0)
				{
					strokes.AddRange(form.Strokes);
					signed = true;
				}
			}
		}

		/// <summary>
		/// 1 when a signature was captured and accepted, 0 otherwise.
		/// </summary>
		public int IsSigned()
		{
			return signed ? 1 : 0;
		}

		/// <summary>
		/// The signature drawn on a white image of width by height, encoded as fileType at quality (0-100); a byte[].
		/// </summary>
		public object GetImageBytes(int width, int height, FILETYPE fileType, int quality)
		{
			if (!signed)
			{
				throw new InvalidOperationException("No signature has been captured.");
			}
			if (width <= 0 || height <= 0)
			{
				throw new ArgumentOutOfRangeException(width <= 0 ? "width" : "height");
			}

			using (Bitmap bitmap = new Bitmap(width, height))
			{
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.Clear(Color.White);
					graphics.SmoothingMode = SmoothingMode.AntiAlias;
					float scale = Math.Min((float)width / padSize.Width, (float)height / padSize.Height);
					float offsetX = (width - padSize.Width * scale) / 2f;
					float offsetY = (height - padSize.Height * scale) / 2f;
					using (Pen pen = new Pen(Color.Black, Math.Max(1f, 2f * scale)))
					{
						pen.StartCap = LineCap.Round;
						pen.EndCap = LineCap.Round;
						pen.LineJoin = LineJoin.Round;
						foreach (List<Point> stroke in strokes)
						{
							PointF[] points = new PointF[stroke.Count];
							for (int i = 0; i < stroke.Count; i++)
							{
								points[i] = new PointF(offsetX + stroke[i].X * scale, offsetY + stroke[i].Y * scale);
							}
							if (points.Length == 1)
							{
								graphics.FillEllipse(Brushes.Black, points[0].X - pen.Width / 2f, points[0].Y - pen.Width / 2f, pen.Width, pen.Width);
							}
							else
							{
								graphics.DrawLines(pen, points);
							}
						}
					}
				}

				using (MemoryStream stream = new MemoryStream())
				{
					switch (fileType)
					{
						case FILETYPE.JPG:
							SaveJpeg(bitmap, stream, quality);
							break;
						default:
							throw new ArgumentOutOfRangeException("fileType");
					}
					return stream.ToArray();
				}
			}
		}

		private static void SaveJpeg(Bitmap bitmap, Stream stream, int quality)
		{
			ImageCodecInfo jpegCodec = null;
			foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
			{
				if (codec.FormatID == ImageFormat.Jpeg.Guid)
				{
					jpegCodec = codec;
					break;
				}
			}
			if (jpegCodec == null)
			{
				bitmap.Save(stream, ImageFormat.Jpeg);
				return;
			}
			using (EncoderParameters parameters = new EncoderParameters(1))
			{
				parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)Math.Max(0, Math.Min(100, quality)));
				bitmap.Save(stream, jpegCodec, parameters);
			}
		}

		/// <summary>
		/// The window standing for the pad: a white area to sign on with the mouse.
		/// </summary>
		private class SignatureForm : Form
		{
			private readonly List<List<Point>> formStrokes = new List<List<Point>>();
			private readonly Panel pad;
			private List<Point> currentStroke;

			public SignatureForm(Size padSize)
			{
				pad = new DoubleBufferedPanel();
				Button okButton = new Button();
				Button clearButton = new Button();
				Button cancelButton = new Button();

				pad.BackColor = Color.White;
				pad.BorderStyle = BorderStyle.FixedSingle;
				pad.Location = new Point(8, 8);
				pad.Size = padSize;
				pad.Cursor = Cursors.Cross;
				pad.MouseDown += OnPadMouseDown;
				pad.MouseMove += OnPadMouseMove;
				pad.MouseUp += OnPadMouseUp;
				pad.Paint += OnPadPaint;

				clearButton.Text = "C&lear";
				clearButton.Size = new Size(75, 23);
				clearButton.Location = new Point(8, padSize.Height + 16);
				clearButton.Click += OnClearClick;
				okButton.Text = "OK";
				okButton.DialogResult = DialogResult.OK;
				okButton.Size = new Size(75, 23);
				okButton.Location = new Point(padSize.Width - 150 + 2, padSize.Height + 16);
				cancelButton.Text = "Cancel";
				cancelButton.DialogResult = DialogResult.Cancel;
				cancelButton.Size = new Size(75, 23);
				cancelButton.Location = new Point(padSize.Width - 75 + 8, padSize.Height + 16);

				Controls.Add(pad);
				Controls.Add(clearButton);
				Controls.Add(okButton);
				Controls.Add(cancelButton);
				CancelButton = cancelButton;
				ClientSize = new Size(padSize.Width + 16, padSize.Height + 48);
				FormBorderStyle = FormBorderStyle.FixedDialog;
				MaximizeBox = false;
				MinimizeBox = false;
				ShowInTaskbar = false;
				StartPosition = FormStartPosition.CenterScreen;
				Text = "Sign here";
			}

			public List<List<Point>> Strokes
			{
				get { return formStrokes; }
			}

			private void OnPadMouseDown(object sender, MouseEventArgs e)
			{
				if (e.Button == MouseButtons.Left)
				{
					currentStroke = new List<Point> { e.Location };
					formStrokes.Add(currentStroke);
					pad.Invalidate();
				}
			}

			private void OnPadMouseMove(object sender, MouseEventArgs e)
			{
				if (currentStroke != null)
				{
					currentStroke.Add(e.Location);
					pad.Invalidate();
				}
			}

			private void OnPadMouseUp(object sender, MouseEventArgs e)
			{
				currentStroke = null;
			}

			private void OnClearClick(object sender, EventArgs e)
			{
				formStrokes.Clear();
				currentStroke = null;
				pad.Invalidate();
			}

			private void OnPadPaint(object sender, PaintEventArgs e)
			{
				e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
				using (Pen pen = new Pen(Color.Black, 2f))
				{
					foreach (List<Point> stroke in formStrokes)
					{
						if (stroke.Count > 1)
						{
							e.Graphics.DrawLines(pen, stroke.ToArray());
						}
					}
				}
			}
		}

		private class DoubleBufferedPanel : Panel
		{
			public DoubleBufferedPanel()
			{
				DoubleBuffered = true;
			}
		}
	}
}
