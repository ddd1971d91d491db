// Stand-in for Keyoti.RapidSpell.RapidSpellDialog, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Keyoti.RapidSpell
{
	/// <summary>
	/// The spell check dialog. A component (not a Form, because Modal is settable) that builds its own window:
	/// Check() walks the text of ThirdPartyTextComponentToCheck, else TextBoxBasesToCheck, else TextBoxBaseToCheck,
	/// stops at each word the dictionary does not know (or a repeated word) and lets the user ignore, add, or
	/// change it. Words are checked by WeCantSpell.Hunspell against en_US.dic/.aff (DictFilePath, else beside the
	/// program, else /usr/share/hunspell from Debian's hunspell-en-us) and against the user's dictionary file.
	/// </summary>
	public class RapidSpellDialog : Component
	{
		private SpellCheckForm dialogForm;
		private DialogTexts texts = new DialogTexts();

		#region Checking options
		/// <summary>Accepts a known word whatever its case ("hELLO").</summary>
		public bool AllowAnyCase { get; set; }

		/// <summary>Skips words with a capital after a small letter ("iPhone").</summary>
		public bool AllowMixedCase { get; set; }

		/// <summary>Accepts words made of two known words ("spellcheck").</summary>
		public bool CheckCompoundWords { get; set; }

		/// <summary>How many candidate words the suggestion search weighs; kept for the settings, Hunspell decides its own range.</summary>
		public int ConsiderationRange { get; set; } = 80;

		/// <summary>The main dictionary: an en_US.dic file (its .aff beside it) or a folder holding one; null for the default.</summary>
		public string DictFilePath { get; set; }

		/// <summary>Also suggests capitalised words for a word in small letters.</summary>
		public bool FindCapitalizedSuggestions { get; set; }

		/// <summary>Skips words written in capitals only.</summary>
		public bool IgnoreCapitalizedWords { get; set; }

		/// <summary>Skips web addresses and e-mail addresses.</summary>
		public bool IgnoreURLsAndEmailAddresses { get; set; } = true;

		/// <summary>Skips words that contain digits.</summary>
		public bool IgnoreWordsWithDigits { get; set; } = true;

		/// <summary>Skips XML and HTML tags.</summary>
		public bool IgnoreXML { get; set; }

		/// <summary>Offers the user's own words among the suggestions.</summary>
		public bool IncludeUserDictionaryInSuggestions { get; set; }

		/// <summary>The language words are parsed in (English only; the dictionary decides).</summary>
		public LanguageType LanguageParser { get; set; } = LanguageType.ENGLISH;

		/// <summary>Accepts a hyphenated word whose parts are all known.</summary>
		public bool LookIntoHyphenatedText { get; set; } = true;

		/// <summary>Treats the parts of a hyphenated word as separate words.</summary>
		public bool SeparateHyphenWords { get; set; }

		/// <summary>How suggestions are searched for (Hunspell's search in every case).</summary>
		public SuggestionsMethodType SuggestionsMethod { get; set; } = SuggestionsMethodType.HashingSuggestions;

		/// <summary>Also suggests splitting a word in two ("alot" to "a lot").</summary>
		public bool SuggestSplitWords { get; set; } = true;

		/// <summary>Which word parser to use; kept for the settings, there is one parser.</summary>
		public bool V2Parser { get; set; } = true;

		/// <summary>Stops at a word that repeats the one before it ("the the").</summary>
		public bool WarnDuplicates { get; set; } = true;

		/// <summary>A text file of the user's own words, one a line; Add appends to it.</summary>
		public string UserDictionaryFile { get; set; }
		#endregion

		#region What to check
		/// <summary>A text box to check.</summary>
		public TextBoxBase TextBoxBaseToCheck { get; set; }

		/// <summary>Text boxes to check one after the other; used when set, before TextBoxBaseToCheck.</summary>
		public TextBoxBase[] TextBoxBasesToCheck { get; set; }

		/// <summary>Another kind of text control to check; used first when set.</summary>
		public ISpellCheckableTextComponent ThirdPartyTextComponentToCheck { get; set; }
		#endregion

		#region Window
		/// <summary>Whether the window shows even when there is nothing to correct.</summary>
		public bool AlwaysShowDialog { get; set; }

		/// <summary>The window's background colour; Color.Empty for the default.</summary>
		public Color BackColor { get; set; } = Color.Empty;

		/// <summary>Whether the window has a control box.</summary>
		public bool ControlBox { get; set; } = true;

		/// <summary>The window's text colour; Color.Empty for the default.</summary>
		public Color ForeColor { get; set; } = Color.Empty;

		/// <summary>The window's border.</summary>
		public FormBorderStyle FormBorderStyle { get; set; } = FormBorderStyle.Sizable;

		/// <summary>The language of the window's texts (English only).</summary>
		public LanguageType GUILanguage { get; set; } = LanguageType.ENGLISH;

		/// <summary>The window's icon; null for none.</summary>
		public Icon Icon { get; set; }

		/// <summary>The window's position, used with StartPosition Manual.</summary>
		public Point Location { get; set; }

		/// <summary>The MDI parent of a modeless window.</summary>
		public Form MdiParent { get; set; }

		/// <summary>Whether the window has a minimise box.</summary>
		public bool MinimizeBox { get; set; } = true;

		/// <summary>Whether Check() waits until the check is over (a modal window).</summary>
		public bool Modal { get; set; }

		/// <summary>Whether the modal window is disposed after each check (else kept for the next).</summary>
		public bool ModalAutoDispose { get; set; } = true;

		/// <summary>The owner of the window.</summary>
		public Form ModalOwner { get; set; }

		/// <summary>Whether the box showing the word has several lines.</summary>
		public bool QueryTextBoxMultiline { get; set; }

		/// <summary>Whether "The spelling check is complete." shows at the end.</summary>
		public bool ShowFinishedBoxAtEnd { get; set; } = true;

		/// <summary>Whether the window shows in the task bar.</summary>
		public bool ShowInTaskbar { get; set; }

		/// <summary>The window's size grip.</summary>
		public SizeGripStyle SizeGripStyle { get; set; } = SizeGripStyle.Auto;

		/// <summary>Where the window opens.</summary>
		public FormStartPosition StartPosition { get; set; } = FormStartPosition.CenterParent;

		/// <summary>The words the window shows.</summary>
		public DialogTexts Texts
		{
			get { return texts; }
			set { texts = value ?? new DialogTexts(); }
		}

		/// <summary>Whether a modeless window without MDI parent is a top-level window.</summary>
		public bool TopLevel { get; set; } = true;

		/// <summary>Whether the window stays above the others.</summary>
		public bool TopMost { get; set; }
		#endregion

		/// <summary>
		/// Checks the text as the properties say: modal checks return when the check is over, modeless ones at once.
		/// </summary>
		public void Check()
		{
			List<ISpellCheckableTextComponent> components = new List<ISpellCheckableTextComponent>();
			List<TextBoxBaseAdapter> adapters = new List<TextBoxBaseAdapter>();
			if (ThirdPartyTextComponentToCheck != null)
			{
				components.Add(ThirdPartyTextComponentToCheck);
			}
			else if (TextBoxBasesToCheck != null && TextBoxBasesToCheck.Length > 0)
			{
				foreach (TextBoxBase textBox in TextBoxBasesToCheck)
				{
					if (textBox != null)
					{
						adapters.Add(new TextBoxBaseAdapter(textBox));
					}
				}
			}
			else if (TextBoxBaseToCheck != null)
			{
				adapters.Add(new TextBoxBaseAdapter(TextBoxBaseToCheck));
			}
			components.AddRange(adapters);
			if (components.Count == 0)
			{
				return;
			}

			SpellEngine engine;
			bool hasWord;
			SpellCheckSession session;
			Cursor previousCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				engine = CreateEngine();
				session = new SpellCheckSession(engine, components, WarnDuplicates);
				session.AskToCheckRest = AskToCheckRest;
				hasWord = session.MoveNext();
			}
			catch
			{
				RestoreAll(adapters);
				throw;
			}
			finally
			{
				Cursor.Current = previousCursor;
			}

			if (!hasWord && !AlwaysShowDialog)
			{
				RestoreAll(adapters);
				ShowFinishedBox();
				return;
			}

			SpellCheckForm form = GetForm();
			EventHandler checkEnded = null;
			checkEnded = (sender, e) =>
			{
				form.CheckEnded -= checkEnded;
				RestoreAll(adapters);
				if (!((SpellCheckForm)sender).Cancelled)
				{
					ShowFinishedBox();
				}
			};
			form.CheckEnded += checkEnded;
			form.Start(session, hasWord);

			if (Modal)
			{
				form.ShowDialog(ModalOwner);
				if (ModalAutoDispose)
				{
					form.Dispose();
					dialogForm = null;
				}
			}
			else
			{
				if (MdiParent != null)
				{
					form.MdiParent = MdiParent;
					form.Show();
				}
				else
				{
					form.TopLevel = TopLevel;
					if (ModalOwner != null && TopLevel)
					{
						form.Show(ModalOwner);
					}
					else
					{
						form.Show();
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && dialogForm != null)
			{
				dialogForm.Dispose();
				dialogForm = null;
			}
			base.Dispose(disposing);
		}

		private SpellEngine CreateEngine()
		{
			SpellEngine engine = new SpellEngine(DictFilePath, UserDictionaryFile);
			engine.AllowAnyCase = AllowAnyCase;
			engine.AllowMixedCase = AllowMixedCase;
			engine.CheckCompoundWords = CheckCompoundWords;
			engine.FindCapitalizedSuggestions = FindCapitalizedSuggestions;
			engine.IgnoreCapitalizedWords = IgnoreCapitalizedWords;
			engine.IgnoreURLsAndEmailAddresses = IgnoreURLsAndEmailAddresses;
			engine.IgnoreWordsWithDigits = IgnoreWordsWithDigits;
			engine.IgnoreXML = IgnoreXML;
			engine.IncludeUserDictionaryInSuggestions = IncludeUserDictionaryInSuggestions;
			engine.LookIntoHyphenatedText = LookIntoHyphenatedText;
			engine.SeparateHyphenWords = SeparateHyphenWords;
			engine.SuggestSplitWords = SuggestSplitWords;
			return engine;
		}

		/// <summary>
		/// The window, set up from the properties; a kept modal window is reused.
		/// </summary>
		private SpellCheckForm GetForm()
		{
			if (dialogForm != null && (dialogForm.IsDisposed || dialogForm.Visible))
			{
				dialogForm = null;
			}
			SpellCheckForm form = dialogForm ?? new SpellCheckForm();
			if (Modal && !ModalAutoDispose)
			{
				dialogForm = form;
			}
			form.ApplyTexts(texts, QueryTextBoxMultiline);
			if (!BackColor.IsEmpty)
			{
				form.BackColor = BackColor;
			}
			if (!ForeColor.IsEmpty)
			{
				form.ForeColor = ForeColor;
			}
			form.ControlBox = ControlBox;
			form.FormBorderStyle = FormBorderStyle;
			if (Icon != null)
			{
				form.Icon = Icon;
			}
			form.ShowIcon = Icon != null;
			form.MinimizeBox = MinimizeBox;
			form.ShowInTaskbar = ShowInTaskbar;
			form.SizeGripStyle = SizeGripStyle;
			form.StartPosition = StartPosition;
			if (StartPosition == FormStartPosition.Manual)
			{
				form.Location = Location;
			}
			form.TopMost = TopMost;
			return form;
		}

		private bool AskToCheckRest()
		{
			DialogResult answer = ModalOwner != null && !ModalOwner.IsDisposed
				? MessageBox.Show(ModalOwner, texts.FinishedCheckingSelectionPopUpText, texts.FinishedCheckingSelectionPopUpTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
				: MessageBox.Show(texts.FinishedCheckingSelectionPopUpText, texts.FinishedCheckingSelectionPopUpTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			return answer == DialogResult.Yes;
		}

		private void ShowFinishedBox()
		{
			if (!ShowFinishedBoxAtEnd)
			{
				return;
			}
			if (ModalOwner != null && !ModalOwner.IsDisposed)
			{
				MessageBox.Show(ModalOwner, texts.CheckCompletePopUpText, texts.CheckCompletePopUpTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				MessageBox.Show(texts.CheckCompletePopUpText, texts.CheckCompletePopUpTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private static void RestoreAll(List<TextBoxBaseAdapter> adapters)
		{
			foreach (TextBoxBaseAdapter adapter in adapters)
			{
				adapter.Restore();
			}
		}
	}
}
