// Part of the stand-in for Keyoti.RapidSpell: lets the spell dialog check a TextBox or RichTextBox.
using System;
using System.Windows.Forms;

namespace Keyoti.RapidSpell
{
	/// <summary>
	/// A TextBoxBase seen as a spell-checkable component; keeps its selection visible while the dialog has the focus.
	/// </summary>
	internal class TextBoxBaseAdapter : ISpellCheckableTextComponent
	{
		private readonly TextBoxBase textBox;
		private readonly bool hideSelection;

		internal TextBoxBaseAdapter(TextBoxBase textBox)
		{
			this.textBox = textBox;
			hideSelection = textBox.HideSelection;
			textBox.HideSelection = false;
		}

		public string Text
		{
			get { return textBox.Text; }
		}

		public int SelectionStart
		{
			get { return textBox.SelectionStart; }
			set { textBox.SelectionStart = value; }
		}

		public int SelectionLength
		{
			get { return textBox.SelectionLength; }
			set { textBox.SelectionLength = value; }
		}

		public string SelectedText
		{
			get { return textBox.SelectedText; }
			set { textBox.SelectedText = value; }
		}

		public void ScrollToCaret()
		{
			textBox.ScrollToCaret();
		}

		/// <summary>
		/// Gives the text box back its own HideSelection setting.
		/// </summary>
		internal void Restore()
		{
			if (!textBox.IsDisposed)
			{
				textBox.HideSelection = hideSelection;
			}
		}
	}
}
