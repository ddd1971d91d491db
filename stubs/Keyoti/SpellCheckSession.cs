// Part of the stand-in for Keyoti.RapidSpell: walks the components to check from one misspelt word to the next.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Keyoti.RapidSpell
{
	/// <summary>
	/// The state of one check: which component and where in it, the words to ignore or change everywhere, and the
	/// word in question. A selection present at the start is checked first; the rest of the text follows if the
	/// user wants it.
	/// </summary>
	internal class SpellCheckSession
	{
		private readonly SpellEngine engine;
		private readonly List<ISpellCheckableTextComponent> components;
		private readonly HashSet<string> ignoreAll = new HashSet<string>(StringComparer.Ordinal);
		private readonly Dictionary<string, string> changeAll = new Dictionary<string, string>(StringComparer.Ordinal);
		private readonly bool warnDuplicates;
		private readonly Queue<KeyValuePair<int, int>> pendingRanges = new Queue<KeyValuePair<int, int>>();
		private int componentIndex = -1;
		private int position;
		private int rangeEnd;
		private bool checkingSelection;
		private int selectionStart;

		internal SpellCheckSession(SpellEngine engine, List<ISpellCheckableTextComponent> components, bool warnDuplicates)
		{
			this.engine = engine;
			this.components = components;
			this.warnDuplicates = warnDuplicates;
		}

		/// <summary>
		/// Asked when the selection is done and text remains: true goes on with the rest.
		/// </summary>
		internal Func<bool> AskToCheckRest { get; set; }

		/// <summary>
		/// The misspelt (or repeated) word in question, null when none is.
		/// </summary>
		internal string Word { get; private set; }

		/// <summary>
		/// Whether the word in question repeats the one before it.
		/// </summary>
		internal bool IsDuplicate { get; private set; }

		/// <summary>
		/// Where the word in question starts in the current component.
		/// </summary>
		internal int WordStart { get; private set; }

		/// <summary>
		/// Finds the next word in question and selects it; false when the check is complete.
		/// </summary>
		internal bool MoveNext()
		{
			Word = null;
			while (true)
			{
				if (componentIndex < 0 || position >= rangeEnd)
				{
					if (!NextRange())
					{
						return false;
					}
				}
				if (FindInRange())
				{
					ISpellCheckableTextComponent component = components[componentIndex];
					component.SelectionStart = WordStart;
					component.SelectionLength = Word.Length;
					component.ScrollToCaret();
					return true;
				}
				position = rangeEnd;
			}
		}

		/// <summary>
		/// Suggestions for the word in question.
		/// </summary>
		internal List<string> Suggest()
		{
			return Word == null || IsDuplicate ? new List<string>() : engine.Suggest(Word);
		}

		/// <summary>
		/// Suggestions for a word the user typed.
		/// </summary>
		internal List<string> SuggestFor(string word)
		{
			return engine.Suggest(word);
		}

		/// <summary>
		/// Whether a word the user typed is spelt right.
		/// </summary>
		internal bool IsAcceptable(string word)
		{
			return engine.IsAcceptable(word);
		}

		/// <summary>
		/// Leaves the word in question as it is.
		/// </summary>
		internal void Ignore()
		{
			position = WordStart + Word.Length;
		}

		/// <summary>
		/// Leaves the word in question, and every later occurrence, as it is.
		/// </summary>
		internal void IgnoreAll()
		{
			ignoreAll.Add(Word);
			Ignore();
		}

		/// <summary>
		/// Adds the word in question to the user's dictionary.
		/// </summary>
		internal void Add()
		{
			engine.AddUserWord(Word);
			Ignore();
		}

		/// <summary>
		/// Replaces the word in question; recheck looks at the replacement again (after the user edited the word).
		/// </summary>
		internal void Change(string replacement, bool recheck)
		{
			if (IsDuplicate)
			{
				RemoveDuplicate();
				return;
			}
			Replace(WordStart, Word.Length, replacement);
			position = recheck ? WordStart : WordStart + replacement.Length;
		}

		/// <summary>
		/// Replaces the word in question and every later occurrence of it.
		/// </summary>
		internal void ChangeAll(string replacement)
		{
			if (IsDuplicate)
			{
				RemoveDuplicate();
				return;
			}
			changeAll[Word] = replacement;
			Change(replacement, false);
		}

		private void RemoveDuplicate()
		{
			// The repeated word goes together with the white space before it.
			string text = components[componentIndex].Text;
			int start = WordStart;
			while (start > 0 && char.IsWhiteSpace(text[start - 1]))
			{
				start--;
			}
			Replace(start, WordStart + Word.Length - start, string.Empty);
			position = start;
		}

		private void Replace(int start, int length, string replacement)
		{
			ISpellCheckableTextComponent component = components[componentIndex];
			component.SelectionStart = start;
			component.SelectionLength = length;
			component.SelectedText = replacement;
			rangeEnd += replacement.Length - length;
		}

		private bool NextRange()
		{
			if (componentIndex >= 0 && pendingRanges.Count == 0 && checkingSelection)
			{
				checkingSelection = false;
				int length = components[componentIndex].Text.Length;
				bool restRemains = rangeEnd < length || selectionStart > 0;
				if (restRemains && AskToCheckRest != null && AskToCheckRest())
				{
					if (rangeEnd < length)
					{
						pendingRanges.Enqueue(new KeyValuePair<int, int>(rangeEnd, int.MaxValue));
					}
					if (selectionStart > 0)
					{
						pendingRanges.Enqueue(new KeyValuePair<int, int>(0, selectionStart));
					}
				}
			}
			if (pendingRanges.Count > 0)
			{
				KeyValuePair<int, int> range = pendingRanges.Dequeue();
				position = range.Key;
				rangeEnd = Math.Min(range.Value, components[componentIndex].Text.Length);
				return true;
			}
			componentIndex++;
			if (componentIndex >= components.Count)
			{
				componentIndex = components.Count;
				return false;
			}
			ISpellCheckableTextComponent next = components[componentIndex];
			int textLength = next.Text.Length;
			checkingSelection = false;
			if (next.SelectionLength > 0 && next.SelectionLength < textLength)
			{
				checkingSelection = true;
				selectionStart = next.SelectionStart;
				position = selectionStart;
				rangeEnd = selectionStart + next.SelectionLength;
			}
			else
			{
				position = 0;
				rangeEnd = textLength;
			}
			return true;
		}

		/// <summary>
		/// Looks for the next word in question between position and rangeEnd; changes words marked "change all" on the way.
		/// </summary>
		private bool FindInRange()
		{
			string text = components[componentIndex].Text;
			rangeEnd = Math.Min(rangeEnd, text.Length);
			List<KeyValuePair<int, int>> ignoredSpans = engine.GetIgnoredSpans(text);
			string previousWord = null;
			int previousEnd = -1;
			Match match = SpellEngine.WordRegex.Match(text, Math.Min(position, text.Length));
			while (match.Success && match.Index < rangeEnd)
			{
				foreach (KeyValuePair<int, string> token in Tokens(match))
				{
					int start = token.Key;
					string word = token.Value;
					if (InSpan(ignoredSpans, start))
					{
						previousWord = null;
						continue;
					}
					if (warnDuplicates && previousWord != null && string.Equals(previousWord, word, StringComparison.OrdinalIgnoreCase)
						&& IsWhiteSpace(text, previousEnd, start))
					{
						Word = word;
						WordStart = start;
						IsDuplicate = true;
						return true;
					}
					previousWord = word;
					previousEnd = start + word.Length;
					if (ignoreAll.Contains(word) || engine.IsAcceptable(word))
					{
						continue;
					}
					string replacement;
					if (changeAll.TryGetValue(word, out replacement))
					{
						Word = word;
						WordStart = start;
						IsDuplicate = false;
						Change(replacement, false);
						// The text changed: look again from the end of the replacement.
						return FindInRange();
					}
					Word = word;
					WordStart = start;
					IsDuplicate = false;
					return true;
				}
				match = match.NextMatch();
			}
			return false;
		}

		private IEnumerable<KeyValuePair<int, string>> Tokens(Match match)
		{
			if (!engine.SeparateHyphenWords || match.Value.IndexOf('-') < 0)
			{
				yield return new KeyValuePair<int, string>(match.Index, match.Value);
				yield break;
			}
			int offset = 0;
			foreach (string part in match.Value.Split('-'))
			{
				if (part.Length > 0)
				{
					yield return new KeyValuePair<int, string>(match.Index + offset, part);
				}
				offset += part.Length + 1;
			}
		}

		private static bool InSpan(List<KeyValuePair<int, int>> spans, int index)
		{
			foreach (KeyValuePair<int, int> span in spans)
			{
				if (index >= span.Key && index < span.Value)
				{
					return true;
				}
			}
			return false;
		}

		private static bool IsWhiteSpace(string text, int start, int end)
		{
			if (start < 0 || end <= start)
			{
				return false;
			}
			for (int i = start; i < end; i++)
			{
				if (!char.IsWhiteSpace(text[i]))
				{
					return false;
				}
			}
			return true;
		}
	}
}
