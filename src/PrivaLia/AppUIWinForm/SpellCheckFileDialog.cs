using System;
using System.Windows.Forms;
using PrivaLia.AppEngine.Accounts;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Picks the user or the system dictionary file of the spell check settings.
	/// </summary>
	public class SpellCheckFileDialog : Form
	{
		private readonly SpellCheckSettings spellCheckSettings;

		/// <summary>
		/// Creates the picker for the settings.
		/// </summary>
		public SpellCheckFileDialog(SpellCheckSettings spellCheckSettings)
		{
			if (spellCheckSettings == null)
			{
				throw new ArgumentNullException("spellCheckSettings");
			}
			this.spellCheckSettings = spellCheckSettings;
		}

		/// <summary>
		/// Lets the user choose the user dictionary (a word list file).
		/// </summary>
		public void BrowseUserDictionary()
		{
			string fileName = Browse("User Dictionary", "Word lists (*.txt;*.dic)|*.txt;*.dic|All files (*.*)|*.*");
			if (fileName != null)
			{
				spellCheckSettings.UserDictionaryFile = fileName;
			}
		}

		/// <summary>
		/// Lets the user choose the system dictionary (a Hunspell .dic file).
		/// </summary>
		public void BrowseSystemDictionary()
		{
			string fileName = Browse("System Dictionary", "Hunspell dictionaries (*.dic)|*.dic|All files (*.*)|*.*");
			if (fileName != null)
			{
				spellCheckSettings.SystemDictionaryFile = fileName;
			}
		}

		private static string Browse(string title, string filter)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Title = title;
				dialog.Filter = filter;
				dialog.CheckFileExists = true;
				return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
			}
		}
	}
}
