// Stand-in for Syncfusion.Windows.Forms.Tools.PopupCalculator, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A calculator that pops up below its <see cref="ParentControl"/>. It computes with + - * /,
	/// sign change, clear and backspace; Enter or OK accepts the result into <see cref="Value"/>,
	/// Esc or a click outside dismisses it. <see cref="Closing"/> reports which.
	/// </summary>
	public class PopupCalculator : System.Windows.Forms.Control
	{
		private static readonly string[] ButtonLayout =
		{
			"C", "CE", "\u2190", "/",
			"7", "8", "9", "*",
			"4", "5", "6", "-",
			"1", "2", "3", "+",
			"\u00b1", "0", ".", "=",
		};

		private readonly TextBox display = new TextBox();
		private ToolStripDropDown dropDown;
		private ToolStripControlHost host;
		private CalculatorCloseType closeType = CalculatorCloseType.CancelValue;

		private double accumulator;
		private char pendingOperator;
		private bool startNewEntry = true;
		private bool hasError;

		/// <summary>
		/// Raised when the popup closes, saying whether the value was accepted.
		/// </summary>
		public event CalculatorClosingEventHandler Closing;

		/// <summary>
		/// Raised before the popup shows; set Cancel to keep it closed.
		/// </summary>
		public event CancelEventHandler BeforeCalculatorPopupDisplay;

		/// <summary>
		/// Creates the calculator with its keys, showing 0.
		/// </summary>
		public PopupCalculator()
		{
			Size = new Size(196, 236);
			BackColor = SystemColors.Control;

			display.ReadOnly = true;
			display.TextAlign = HorizontalAlignment.Right;
			display.BackColor = SystemColors.Window;
			display.Font = new Font(FontFamily.GenericSansSerif, 11f);
			display.SetBounds(4, 4, 188, 24);
			display.KeyDown += OnCalculatorKeyDown;
			display.KeyPress += OnCalculatorKeyPress;
			Controls.Add(display);

			for (int i = 0; i < ButtonLayout.Length; i++)
			{
				Button button = new Button();
				button.Text = ButtonLayout[i];
				button.Tag = ButtonLayout[i];
				button.SetBounds(4 + (i % 4) * 47, 32 + (i / 4) * 32, 44, 29);
				button.Click += OnKeyButtonClick;
				button.KeyDown += OnCalculatorKeyDown;
				button.KeyPress += OnCalculatorKeyPress;
				Controls.Add(button);
			}

			Button okButton = new Button();
			okButton.Text = "OK";
			okButton.SetBounds(4, 196, 91, 29);
			okButton.Click += delegate { Accept(); };
			Controls.Add(okButton);

			Button cancelButton = new Button();
			cancelButton.Text = "Cancel";
			cancelButton.SetBounds(101, 196, 91, 29);
			cancelButton.Click += delegate { CloseCalculator(CalculatorCloseType.CancelValue); };
			Controls.Add(cancelButton);

			SetDisplay(0);
		}

		/// <summary>
		/// The number shown; after an accepted close, the result.
		/// </summary>
		public CalculatorValue Value
		{
			get { return new CalculatorValue(ReadDisplay()); }
			set
			{
				ClearAll();
				SetDisplay(value != null ? value.ToDouble() : 0);
			}
		}

		/// <summary>
		/// The control the popup is shown under; null shows it at the mouse pointer.
		/// </summary>
		public Control ParentControl { get; set; }

		/// <summary>
		/// Raises BeforeCalculatorPopupDisplay and, unless cancelled, shows the calculator.
		/// </summary>
		public void DisplayCalculator()
		{
			CancelEventArgs args = new CancelEventArgs();
			if (BeforeCalculatorPopupDisplay != null)
			{
				BeforeCalculatorPopupDisplay(this, args);
			}
			if (args.Cancel)
			{
				return;
			}

			if (dropDown == null)
			{
				dropDown = new ToolStripDropDown();
				dropDown.Padding = Padding.Empty;
				host = new ToolStripControlHost(this);
				host.Margin = Padding.Empty;
				host.Padding = Padding.Empty;
				host.AutoSize = false;
				host.Size = Size;
				dropDown.Items.Add(host);
				dropDown.Closed += OnDropDownClosed;
			}
			closeType = CalculatorCloseType.CancelValue;
			startNewEntry = true;
			Point location = ParentControl != null
				? ParentControl.PointToScreen(new Point(0, ParentControl.Height))
				: Control.MousePosition;
			dropDown.Show(location);
			display.Focus();
		}

		private void OnDropDownClosed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			CalculatorCloseType type = closeType;
			closeType = CalculatorCloseType.CancelValue;
			if (Closing != null)
			{
				Closing(this, new CalculatorClosingEventArgs(type));
			}
		}

		private void CloseCalculator(CalculatorCloseType type)
		{
			closeType = type;
			if (dropDown != null && dropDown.Visible)
			{
				dropDown.Close(ToolStripDropDownCloseReason.ItemClicked);
			}
		}

		private void Accept()
		{
			Compute('=');
			if (!hasError)
			{
				CloseCalculator(CalculatorCloseType.AcceptValue);
			}
		}

		private void OnKeyButtonClick(object sender, EventArgs e)
		{
			Press((string) ((Control) sender).Tag);
			display.Focus();
		}

		private void OnCalculatorKeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Enter:
					Accept();
					e.Handled = true;
					break;
				case Keys.Escape:
					CloseCalculator(CalculatorCloseType.CancelValue);
					e.Handled = true;
					break;
				case Keys.Back:
					Press("\u2190");
					e.Handled = true;
					break;
				case Keys.Delete:
					Press("CE");
					e.Handled = true;
					break;
			}
		}

		private void OnCalculatorKeyPress(object sender, KeyPressEventArgs e)
		{
			char c = e.KeyChar;
			string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			if (char.IsDigit(c) || c == '+' || c == '-' || c == '*' || c == '/' || c == '=')
			{
				Press(c.ToString());
				e.Handled = true;
			}
			else if (c == '.' || c == ',' || c.ToString() == decimalSeparator)
			{
				Press(".");
				e.Handled = true;
			}
		}

		/// <summary>
		/// Applies one key of the calculator.
		/// </summary>
		private void Press(string key)
		{
			if (hasError && key != "C" && key != "CE")
			{
				return;
			}
			switch (key)
			{
				case "C":
					ClearAll();
					SetDisplay(0);
					break;
				case "CE":
					hasError = false;
					SetDisplay(0);
					startNewEntry = true;
					break;
				case "\u2190":
					if (!startNewEntry && display.Text.Length > 1)
					{
						display.Text = display.Text.Substring(0, display.Text.Length - 1);
						if (display.Text == "-")
						{
							SetDisplay(0);
						}
					}
					else
					{
						SetDisplay(0);
						startNewEntry = true;
					}
					break;
				case "\u00b1":
					SetDisplay(-ReadDisplay());
					break;
				case ".":
					string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
					if (startNewEntry)
					{
						display.Text = "0" + separator;
						startNewEntry = false;
					}
					else if (!display.Text.Contains(separator))
					{
						display.Text += separator;
					}
					break;
				case "+":
				case "-":
				case "*":
				case "/":
				case "=":
					Compute(key[0]);
					break;
				default:
					if (startNewEntry || display.Text == "0")
					{
						display.Text = key;
						startNewEntry = false;
					}
					else
					{
						display.Text += key;
					}
					break;
			}
		}

		/// <summary>
		/// Finishes the pending operation with the number shown and remembers the next operator
		/// ('=' just finishes).
		/// </summary>
		private void Compute(char nextOperator)
		{
			double current = ReadDisplay();
			if (pendingOperator != '\0' && !(startNewEntry && nextOperator != '='))
			{
				double result;
				switch (pendingOperator)
				{
					case '+':
						result = accumulator + current;
						break;
					case '-':
						result = accumulator - current;
						break;
					case '*':
						result = accumulator * current;
						break;
					default:
						if (current == 0)
						{
							hasError = true;
							display.Text = "Cannot divide by zero";
							pendingOperator = '\0';
							startNewEntry = true;
							return;
						}
						result = accumulator / current;
						break;
				}
				current = result;
				SetDisplay(result);
			}
			accumulator = current;
			pendingOperator = nextOperator == '=' ? '\0' : nextOperator;
			startNewEntry = true;
		}

		private void ClearAll()
		{
			accumulator = 0;
			pendingOperator = '\0';
			startNewEntry = true;
			hasError = false;
		}

		private void SetDisplay(double number)
		{
			display.Text = number.ToString(CultureInfo.CurrentCulture);
		}

		private double ReadDisplay()
		{
			double number;
			return double.TryParse(display.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out number) ? number : 0;
		}

		/// <summary>
		/// Releases the popup window.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The drop-down disposes its host and so this control: it must not be disposed again from here.
			if (disposing && dropDown != null && !dropDown.Disposing && !dropDown.IsDisposed)
			{
				dropDown.Closed -= OnDropDownClosed;
				dropDown.Items.Clear();
				dropDown.Dispose();
				dropDown = null;
			}
			base.Dispose(disposing);
		}
	}
}
