// Stand-in for the texts object of Keyoti.RapidSpell.RapidSpellDialog (RapidSpellDialog.Texts), a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Keyoti.RapidSpell
{
	/// <summary>
	/// The words the spell dialog shows: button captions, labels and the messages at the end of a check.
	/// </summary>
	public class DialogTexts
	{
		/// <summary>Caption of the button adding the word to the user dictionary.</summary>
		public string AddButtonText { get; set; } = "A&dd";
		/// <summary>Caption of the button ending the check.</summary>
		public string CancelButtonText { get; set; } = "Canc&el";
		/// <summary>Caption of the button changing every occurrence.</summary>
		public string ChangeAllButtonText { get; set; } = "Chan&ge All";
		/// <summary>Caption of the button changing this occurrence.</summary>
		public string ChangeButtonText { get; set; } = "&Change";
		/// <summary>Message when the check is complete.</summary>
		public string CheckCompletePopUpText { get; set; } = "The spelling check is complete.";
		/// <summary>Title of that message.</summary>
		public string CheckCompletePopUpTitle { get; set; } = "Spelling";
		/// <summary>Shown while the text is being checked.</summary>
		public string CheckingSpellingText { get; set; } = "Checking Document...";
		/// <summary>The dialog's title.</summary>
		public string DialogTitleText { get; set; } = "Spell Check";
		/// <summary>Shown while suggestions are being searched for.</summary>
		public string FindingSuggestionsLabelText { get; set; } = "Finding Suggestions...";
		/// <summary>Offers to search suggestions for an edited word.</summary>
		public string FindSuggestionsLabelText { get; set; } = "Find Suggestions?";
		/// <summary>Question when the selection has been checked and text remains.</summary>
		public string FinishedCheckingSelectionPopUpText { get; set; } = "Finished checking selection, would you like to check the rest of the text?";
		/// <summary>Title of that question.</summary>
		public string FinishedCheckingSelectionPopUpTitle { get; set; } = "Finished Checking Selection";
		/// <summary>Caption of the button skipping every occurrence.</summary>
		public string IgnoreAllButtonText { get; set; } = "Ignore &All";
		/// <summary>Caption of the button skipping this occurrence.</summary>
		public string IgnoreButtonText { get; set; } = "&Ignore";
		/// <summary>Label over a word that the dictionary knows (after the user edited it).</summary>
		public string InDictionaryLabelText { get; set; } = "In Dictionary:";
		/// <summary>Shown in the list when there is no suggestion.</summary>
		public string NoSuggestionsText { get; set; } = "No Suggestions.";
		/// <summary>Label over a word that the dictionary does not know.</summary>
		public string NotInDictionaryLabelText { get; set; } = "Not In Dictionary:";
		/// <summary>The suggestion offered for a repeated word.</summary>
		public string RemoveDuplicateWordText { get; set; } = "Remove duplicate word";
		/// <summary>Caption of the Ignore button once the user has edited the word: going on with the edit.</summary>
		public string ResumeButtonText { get; set; } = "&Resume";
		/// <summary>Label over the suggestions.</summary>
		public string SuggestionsLabelText { get; set; } = "Suggestions:";
	}
}
