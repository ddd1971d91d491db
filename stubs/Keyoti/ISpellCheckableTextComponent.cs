// Stand-in for Keyoti.RapidSpell.ISpellCheckableTextComponent, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Keyoti.RapidSpell
{
	/// <summary>
	/// A text control the spell dialog can check: it reads the text, selects the word in question and replaces it
	/// through the selection. An adapter over a TextBoxBase maps each member onto the same-named one.
	/// </summary>
	public interface ISpellCheckableTextComponent
	{
		/// <summary>
		/// The whole text.
		/// </summary>
		string Text { get; }

		/// <summary>
		/// Where the selection starts.
		/// </summary>
		int SelectionStart { get; set; }

		/// <summary>
		/// How many characters are selected.
		/// </summary>
		int SelectionLength { get; set; }

		/// <summary>
		/// The selected text; setting it replaces the selection.
		/// </summary>
		string SelectedText { get; set; }

		/// <summary>
		/// Scrolls the selection into view.
		/// </summary>
		void ScrollToCaret();
	}
}
