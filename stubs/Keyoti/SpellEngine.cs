// Part of the stand-in for Keyoti.RapidSpell: finds misspelt words and suggestions, handing the work to WeCantSpell.Hunspell.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using WeCantSpell.Hunspell;

namespace Keyoti.RapidSpell
{
	/// <summary>
	/// Checks words against a Hunspell dictionary (en_US.dic and en_US.aff) plus the user's dictionary, with the
	/// dialog's options.
	/// </summary>
	internal class SpellEngine
	{
		internal static readonly Regex WordRegex = new Regex(@"[\p{L}\p{M}\p{Nd}]+(?:['\u2019\-][\p{L}\p{M}\p{Nd}]+)*", RegexOptions.Compiled);
		private static readonly Regex IgnoredSpanRegex = new Regex(@"(?:https?|ftp)://\S+|www\.\S+|[^\s@<>]+@[^\s@<>]+\.[^\s@<>]+", RegexOptions.Compiled | RegexOptions.IgnoreCase);
		private static readonly Regex XmlTagRegex = new Regex(@"<[^<>]*>", RegexOptions.Compiled);
		private static readonly Dictionary<string, WordList> loadedDictionaries = new Dictionary<string, WordList>(StringComparer.Ordinal);
		private static readonly object loadLock = new object();

		private readonly WordList wordList;
		private readonly HashSet<string> userWords = new HashSet<string>(StringComparer.Ordinal);
		private readonly string userDictionaryFile;

		internal SpellEngine(string dictFilePath, string userDictionaryFile)
		{
			wordList = LoadDictionary(dictFilePath);
			this.userDictionaryFile = userDictionaryFile;
			if (!string.IsNullOrEmpty(userDictionaryFile) && File.Exists(userDictionaryFile))
			{
				foreach (string line in File.ReadAllLines(userDictionaryFile))
				{
					string word = line.Trim();
					if (word.Length > 0)
					{
						userWords.Add(word);
					}
				}
			}
		}

		#region Options
		internal bool AllowAnyCase { get; set; }
		internal bool AllowMixedCase { get; set; }
		internal bool CheckCompoundWords { get; set; }
		internal bool FindCapitalizedSuggestions { get; set; }
		internal bool IgnoreCapitalizedWords { get; set; }
		internal bool IgnoreURLsAndEmailAddresses { get; set; }
		internal bool IgnoreWordsWithDigits { get; set; }
		internal bool IgnoreXML { get; set; }
		internal bool IncludeUserDictionaryInSuggestions { get; set; }
		internal bool LookIntoHyphenatedText { get; set; }
		internal bool SeparateHyphenWords { get; set; }
		internal bool SuggestSplitWords { get; set; }
		#endregion

		/// <summary>
		/// Spans of text never checked: URLs and e-mail addresses, XML tags (each as the options say).
		/// </summary>
		internal List<KeyValuePair<int, int>> GetIgnoredSpans(string text)
		{
			List<KeyValuePair<int, int>> spans = new List<KeyValuePair<int, int>>();
			if (IgnoreURLsAndEmailAddresses)
			{
				foreach (Match match in IgnoredSpanRegex.Matches(text))
				{
					spans.Add(new KeyValuePair<int, int>(match.Index, match.Index + match.Length));
				}
			}
			if (IgnoreXML)
			{
				foreach (Match match in XmlTagRegex.Matches(text))
				{
					spans.Add(new KeyValuePair<int, int>(match.Index, match.Index + match.Length));
				}
			}
			return spans;
		}

		/// <summary>
		/// Whether a word token (as WordRegex finds it) is spelt right or is not to be checked.
		/// </summary>
		internal bool IsAcceptable(string token)
		{
			if (IsSkipped(token))
			{
				return true;
			}
			if (IsKnown(token))
			{
				return true;
			}
			if (token.IndexOf('-') > 0 && LookIntoHyphenatedText)
			{
				foreach (string part in token.Split('-'))
				{
					if (!IsSkipped(part) && !IsKnown(part))
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Suggestions for a misspelt word, the user's own words first when asked for.
		/// </summary>
		internal List<string> Suggest(string word)
		{
			List<string> suggestions = new List<string>();
			if (IncludeUserDictionaryInSuggestions)
			{
				foreach (string userWord in userWords)
				{
					if (EditDistance(userWord.ToLowerInvariant(), word.ToLowerInvariant()) <= 2 && userWord != word)
					{
						suggestions.Add(userWord);
					}
				}
			}
			bool lowerCaseWord = word.Length > 0 && char.IsLower(word[0]);
			foreach (string suggestion in wordList.Suggest(Normalize(word)))
			{
				if (!SuggestSplitWords && (suggestion.IndexOf(' ') >= 0 || suggestion.IndexOf('-') >= 0))
				{
					continue;
				}
				if (!FindCapitalizedSuggestions && lowerCaseWord && suggestion.Length > 0 && char.IsUpper(suggestion[0]))
				{
					continue;
				}
				if (!suggestions.Contains(suggestion))
				{
					suggestions.Add(suggestion);
				}
			}
			return suggestions;
		}

		/// <summary>
		/// Adds a word to the user's dictionary, and to its file when there is one.
		/// </summary>
		internal void AddUserWord(string word)
		{
			if (string.IsNullOrEmpty(word) || !userWords.Add(word))
			{
				return;
			}
			if (!string.IsNullOrEmpty(userDictionaryFile))
			{
				string prefix = string.Empty;
				if (File.Exists(userDictionaryFile))
				{
					string existing = File.ReadAllText(userDictionaryFile);
					if (existing.Length > 0 && !existing.EndsWith("\n", StringComparison.Ordinal))
					{
						prefix = Environment.NewLine;
					}
				}
				File.AppendAllText(userDictionaryFile, prefix + word + Environment.NewLine, Encoding.UTF8);
			}
		}

		private bool IsSkipped(string token)
		{
			bool hasLetter = false;
			bool hasDigit = false;
			bool hasLower = false;
			bool upperAfterLower = false;
			foreach (char c in token)
			{
				if (char.IsDigit(c))
				{
					hasDigit = true;
				}
				else if (char.IsLetter(c))
				{
					hasLetter = true;
					if (char.IsLower(c))
					{
						hasLower = true;
					}
					else if (char.IsUpper(c) && hasLower)
					{
						upperAfterLower = true;
					}
				}
			}
			if (!hasLetter)
			{
				// Numbers are no words.
				return true;
			}
			if (hasDigit && IgnoreWordsWithDigits)
			{
				return true;
			}
			if (IgnoreCapitalizedWords && !hasLower && token.Length > 1)
			{
				return true;
			}
			if (AllowMixedCase && upperAfterLower)
			{
				return true;
			}
			return false;
		}

		private bool IsKnown(string token)
		{
			string word = Normalize(token);
			if (userWords.Contains(word) || userWords.Contains(word.ToLowerInvariant()))
			{
				return true;
			}
			if (wordList.Check(word))
			{
				return true;
			}
			if (AllowAnyCase)
			{
				string lower = word.ToLowerInvariant();
				if (wordList.Check(lower) || wordList.Check(char.ToUpperInvariant(lower[0]) + lower.Substring(1)))
				{
					return true;
				}
			}
			if (CheckCompoundWords && word.Length >= 4)
			{
				for (int split = 2; split <= word.Length - 2; split++)
				{
					if (wordList.Check(word.Substring(0, split)) && wordList.Check(word.Substring(split)))
					{
						return true;
					}
				}
			}
			return false;
		}

		private static string Normalize(string token)
		{
			return token.Replace('\u2019', '\'');
		}

		private static int EditDistance(string a, string b)
		{
			int[] previous = new int[b.Length + 1];
			int[] current = new int[b.Length + 1];
			for (int j = 0; j <= b.Length; j++)
			{
				previous[j] = j;
			}
			for (int i = 1; i <= a.Length; i++)
			{
				current[0] = i;
				for (int j = 1; j <= b.Length; j++)
				{
					int cost = a[i - 1] == b[j - 1] ? 0 : 1;
					current[j] = Math.Min(Math.Min(current[j - 1] + 1, previous[j] + 1), previous[j - 1] + cost);
				}
				int[] swap = previous;
				previous = current;
				current = swap;
			}
			return previous[b.Length];
		}

		/// <summary>
		/// Loads (once per process) the dictionary at dictFilePath: a .dic file with its .aff beside it, or a folder
		/// holding en_US.dic; with no path, en_US from the program's folder or from /usr/share/hunspell.
		/// </summary>
		private static WordList LoadDictionary(string dictFilePath)
		{
			string dicPath = FindDictionary(dictFilePath);
			lock (loadLock)
			{
				WordList list;
				if (!loadedDictionaries.TryGetValue(dicPath, out list))
				{
					list = WordList.CreateFromFiles(dicPath, Path.ChangeExtension(dicPath, ".aff"));
					loadedDictionaries.Add(dicPath, list);
				}
				return list;
			}
		}

		private static string FindDictionary(string dictFilePath)
		{
			const string fileName = "en_US.dic";
			List<string> candidates = new List<string>();
			if (!string.IsNullOrEmpty(dictFilePath))
			{
				candidates.Add(Directory.Exists(dictFilePath) ? Path.Combine(dictFilePath, fileName) : dictFilePath);
			}
			else
			{
				candidates.Add(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName));
				candidates.Add(Path.Combine("/usr/share/hunspell", fileName));
			}
			foreach (string candidate in candidates)
			{
				if (File.Exists(candidate) && File.Exists(Path.ChangeExtension(candidate, ".aff")))
				{
					return candidate;
				}
			}
			throw new FileNotFoundException(string.Format(
				"No spelling dictionary was found (looked for {0} with its .aff file). Install Debian's hunspell-en-us or place en_US.dic and en_US.aff beside the program.",
				string.Join(", ", candidates.ToArray())), candidates[0]);
		}
	}
}
