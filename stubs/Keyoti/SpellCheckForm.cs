// Part of the stand-in for Keyoti.RapidSpell: the window of the spell dialog.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Keyoti.RapidSpell
{
	/// <summary>
	/// Shows the word in question (editable), its suggestions and the Ignore, Ignore All, Add, Change, Change All
	/// and Cancel buttons, and drives a SpellCheckSession with them.
	/// </summary>
	internal class SpellCheckForm : Form
	{
		private readonly Label wordLabel;
		private readonly TextBox queryBox;
		private readonly LinkLabel suggestionsLabel;
		private readonly ListBox suggestionsList;
		private readonly Button ignoreButton;
		private readonly Button ignoreAllButton;
		private readonly Button addButton;
		private readonly Button changeButton;
		private readonly Button changeAllButton;
		private readonly Button cancelButton;
		private DialogTexts texts = new DialogTexts();
		private SpellCheckSession session;
		private bool showingWord;
		private bool edited;
		private bool hasSuggestions;

		internal SpellCheckForm()
		{
			wordLabel = new Label();
			queryBox = new TextBox();
			suggestionsLabel = new LinkLabel();
			suggestionsList = new ListBox();
			ignoreButton = CreateButton(0, OnIgnoreClick);
			ignoreAllButton = CreateButton(1, OnIgnoreAllClick);
			addButton = CreateButton(2, OnAddClick);
			changeButton = CreateButton(4, OnChangeClick);
			changeAllButton = CreateButton(5, OnChangeAllClick);
			cancelButton = CreateButton(7, OnCancelClick);
			SuspendLayout();

			wordLabel.Location = new Point(8, 8);
			wordLabel.Size = new Size(260, 16);
			queryBox.Location = new Point(8, 26);
			queryBox.Size = new Size(260, 20);
			queryBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			queryBox.TextChanged += OnQueryTextChanged;
			suggestionsLabel.Location = new Point(8, 80);
			suggestionsLabel.Size = new Size(260, 16);
			suggestionsLabel.LinkBehavior = LinkBehavior.HoverUnderline;
			suggestionsLabel.LinkClicked += OnFindSuggestionsClick;
			suggestionsList.Location = new Point(8, 98);
			suggestionsList.Size = new Size(260, 120);
			suggestionsList.IntegralHeight = false;
			suggestionsList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
			suggestionsList.SelectedIndexChanged += OnSuggestionSelected;
			suggestionsList.DoubleClick += OnChangeClick;

			Controls.Add(wordLabel);
			Controls.Add(queryBox);
			Controls.Add(suggestionsLabel);
			Controls.Add(suggestionsList);
			Controls.Add(ignoreButton);
			Controls.Add(ignoreAllButton);
			Controls.Add(addButton);
			Controls.Add(changeButton);
			Controls.Add(changeAllButton);
			Controls.Add(cancelButton);
			CancelButton = cancelButton;
			ClientSize = new Size(384, 228);
			MinimumSize = new Size(360, 220);
			MaximizeBox = false;
			ResumeLayout(false);
		}

		/// <summary>
		/// Set when the user ended the check with Cancel (or by closing the window).
		/// </summary>
		internal bool Cancelled { get; private set; }

		/// <summary>
		/// Raised when the check is over (complete or cancelled), before the window closes.
		/// </summary>
		internal event EventHandler CheckEnded;

		/// <summary>
		/// Takes the dialog's texts and whether the word box has several lines.
		/// </summary>
		internal void ApplyTexts(DialogTexts dialogTexts, bool multilineQuery)
		{
			texts = dialogTexts ?? new DialogTexts();
			Text = texts.DialogTitleText;
			ignoreButton.Text = edited ? texts.ResumeButtonText : texts.IgnoreButtonText;
			ignoreAllButton.Text = texts.IgnoreAllButtonText;
			addButton.Text = texts.AddButtonText;
			changeButton.Text = texts.ChangeButtonText;
			changeAllButton.Text = texts.ChangeAllButtonText;
			cancelButton.Text = texts.CancelButtonText;
			queryBox.Multiline = multilineQuery;
			queryBox.Height = multilineQuery ? 48 : 20;
		}

		/// <summary>
		/// Starts showing session's word in question; with none, shows that the check is complete.
		/// </summary>
		internal void Start(SpellCheckSession checkSession, bool hasWord)
		{
			session = checkSession;
			Cancelled = false;
			ShowCurrent(hasWord);
		}

		private Button CreateButton(int slot, EventHandler click)
		{
			Button button = new Button();
			button.Size = new Size(100, 23);
			button.Location = new Point(276, 8 + slot * 27);
			button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			button.Click += click;
			return button;
		}

		private void ShowCurrent(bool hasWord)
		{
			showingWord = false;
			edited = false;
			ignoreButton.Text = texts.IgnoreButtonText;
			suggestionsList.Items.Clear();
			if (!hasWord)
			{
				wordLabel.Text = texts.CheckCompletePopUpText;
				queryBox.Text = string.Empty;
				queryBox.Enabled = false;
				suggestionsLabel.Text = texts.SuggestionsLabelText;
				suggestionsLabel.LinkArea = new LinkArea(0, 0);
				SetButtons(false);
				return;
			}
			queryBox.Enabled = true;
			wordLabel.Text = texts.NotInDictionaryLabelText;
			queryBox.Text = session.Word;
			ShowSuggestions(session.IsDuplicate ? new List<string> { texts.RemoveDuplicateWordText } : null);
			SetButtons(true);
			addButton.Enabled = !session.IsDuplicate;
			ignoreAllButton.Enabled = !session.IsDuplicate;
			showingWord = true;
		}

		/// <summary>
		/// Lists suggestions (for the word in question when none are given) and selects the first.
		/// </summary>
		private void ShowSuggestions(List<string> suggestions)
		{
			suggestionsLabel.Text = texts.FindingSuggestionsLabelText;
			suggestionsLabel.LinkArea = new LinkArea(0, 0);
			suggestionsLabel.Refresh();
			if (suggestions == null)
			{
				using (new CursorScope())
				{
					suggestions = session.Suggest();
				}
			}
			suggestionsList.Items.Clear();
			hasSuggestions = suggestions.Count > 0;
			if (hasSuggestions)
			{
				foreach (string suggestion in suggestions)
				{
					suggestionsList.Items.Add(suggestion);
				}
				suggestionsList.SelectedIndex = 0;
			}
			else
			{
				suggestionsList.Items.Add(texts.NoSuggestionsText);
			}
			suggestionsList.Enabled = hasSuggestions;
			suggestionsLabel.Text = texts.SuggestionsLabelText;
			UpdateChangeButtons();
		}

		private void SetButtons(bool enabled)
		{
			ignoreButton.Enabled = enabled;
			ignoreAllButton.Enabled = enabled;
			addButton.Enabled = enabled;
			changeButton.Enabled = enabled;
			changeAllButton.Enabled = enabled;
		}

		private void UpdateChangeButtons()
		{
			bool canChange = edited ? queryBox.Text.Length > 0 : hasSuggestions;
			changeButton.Enabled = canChange;
			changeAllButton.Enabled = canChange;
		}

		/// <summary>
		/// The replacement: the edited word, else the selected suggestion.
		/// </summary>
		private string Replacement
		{
			get
			{
				if (edited)
				{
					return queryBox.Text;
				}
				return hasSuggestions && suggestionsList.SelectedItem != null ? (string)suggestionsList.SelectedItem : null;
			}
		}

		private void Advance()
		{
			bool hasWord;
			string status = wordLabel.Text;
			wordLabel.Text = texts.CheckingSpellingText;
			wordLabel.Refresh();
			using (new CursorScope())
			{
				hasWord = session.MoveNext();
			}
			wordLabel.Text = status;
			if (hasWord)
			{
				ShowCurrent(true);
			}
			else
			{
				EndCheck(false);
			}
		}

		private void EndCheck(bool cancelled)
		{
			EndCheck(cancelled, true);
		}

		private void EndCheck(bool cancelled, bool closeWindow)
		{
			showingWord = false;
			Cancelled = cancelled;
			EventHandler handler = CheckEnded;
			session = null;
			if (handler != null)
			{
				handler(this, System.EventArgs.Empty);
			}
			if (!closeWindow)
			{
				return;
			}
			if (Modal)
			{
				DialogResult = cancelled ? DialogResult.Cancel : DialogResult.OK;
			}
			else
			{
				Close();
			}
		}

		private void OnIgnoreClick(object sender, System.EventArgs e)
		{
			if (session == null || !showingWord)
			{
				return;
			}
			if (edited)
			{
				// Resume: the edited word goes into the text and is looked at again.
				session.Change(queryBox.Text, true);
			}
			else
			{
				session.Ignore();
			}
			Advance();
		}

		private void OnIgnoreAllClick(object sender, System.EventArgs e)
		{
			if (session == null || !showingWord)
			{
				return;
			}
			session.IgnoreAll();
			Advance();
		}

		private void OnAddClick(object sender, System.EventArgs e)
		{
			if (session == null || !showingWord)
			{
				return;
			}
			session.Add();
			Advance();
		}

		private void OnChangeClick(object sender, System.EventArgs e)
		{
			string replacement = Replacement;
			if (session == null || !showingWord || replacement == null)
			{
				return;
			}
			session.Change(session.IsDuplicate ? string.Empty : replacement, false);
			Advance();
		}

		private void OnChangeAllClick(object sender, System.EventArgs e)
		{
			string replacement = Replacement;
			if (session == null || !showingWord || replacement == null)
			{
				return;
			}
			session.ChangeAll(session.IsDuplicate ? string.Empty : replacement);
			Advance();
		}

		private void OnCancelClick(object sender, System.EventArgs e)
		{
			if (session != null)
			{
				EndCheck(true);
			}
			else if (Modal)
			{
				DialogResult = DialogResult.Cancel;
			}
			else
			{
				Close();
			}
		}

		private void OnQueryTextChanged(object sender, System.EventArgs e)
		{
			if (!showingWord || session == null || session.IsDuplicate)
			{
				return;
			}
			edited = queryBox.Text != session.Word;
			ignoreButton.Text = edited ? texts.ResumeButtonText : texts.IgnoreButtonText;
			string typed = queryBox.Text.Trim();
			wordLabel.Text = edited && typed.Length > 0 && session.IsAcceptable(typed) ? texts.InDictionaryLabelText : texts.NotInDictionaryLabelText;
			if (edited)
			{
				suggestionsLabel.Text = texts.FindSuggestionsLabelText;
				suggestionsLabel.LinkArea = new LinkArea(0, suggestionsLabel.Text.Length);
			}
			UpdateChangeButtons();
		}

		private void OnFindSuggestionsClick(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (!showingWord || session == null || !edited)
			{
				return;
			}
			string typed = queryBox.Text.Trim();
			if (typed.Length == 0)
			{
				return;
			}
			List<string> suggestions;
			using (new CursorScope())
			{
				suggestions = session.IsAcceptable(typed) ? new List<string>() : session.SuggestFor(typed);
			}
			ShowSuggestions(suggestions);
		}

		private void OnSuggestionSelected(object sender, System.EventArgs e)
		{
			if (!showingWord || !hasSuggestions || suggestionsList.SelectedItem == null || session == null || session.IsDuplicate)
			{
				return;
			}
			if (suggestionsList.Focused)
			{
				// Picking a suggestion drops the user's own edit.
				queryBox.TextChanged -= OnQueryTextChanged;
				queryBox.Text = session.Word;
				queryBox.TextChanged += OnQueryTextChanged;
				edited = false;
				ignoreButton.Text = texts.IgnoreButtonText;
				wordLabel.Text = texts.NotInDictionaryLabelText;
				UpdateChangeButtons();
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (session != null)
			{
				EndCheck(true, false);
			}
			base.OnFormClosing(e);
		}

		/// <summary>
		/// Shows the wait cursor for the lifetime of a using block.
		/// </summary>
		private class CursorScope : IDisposable
		{
			private readonly Cursor previous;

			internal CursorScope()
			{
				previous = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;
			}

			public void Dispose()
			{
				Cursor.Current = previous;
			}
		}
	}
}
