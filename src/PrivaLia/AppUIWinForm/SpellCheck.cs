/*
 * Edits the user spell-check dictionary, a plain text file with one word per line under the user's
 * application data folder. The method loads the file's trimmed, non-blank lines into a sorted list
 * in a dialog built in code. In that dialog the user adds single words and removes selected ones.
 * Only OK writes the list back, replacing the whole file; Cancel leaves the file untouched.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Spell checking tools of the desktop.
	/// </summary>
	public static class SpellCheck
	{
		/// <summary>
		/// Lets the user add and remove the words of the user dictionary (the RTFDictionary.txt
		/// file the desktop's spell checker uses), then saves them.
		/// </summary>
		public static void AdministerDictionary(Form owner)
		{
			string path = String.Format(@"{0}\Larkspur Works\PrivaLia Desktop\RTFDictionary.txt",
				Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
			List<string> words = new List<string>();
			// A missing file simply starts an empty list; it is created on the first save.
			if (File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path))
				{
					// Whitespace-only lines are dropped and the other lines are trimmed; duplicate
					// lines in the file are kept.
					if (line.Trim().Length > 0)
					{
						words.Add(line.Trim());
					}
				}
			}

			using (Form dialog = new Form())
			{
				dialog.Text = "User Dictionary";
				dialog.FormBorderStyle = FormBorderStyle.SizableToolWindow;
				dialog.StartPosition = FormStartPosition.CenterParent;
				dialog.ShowInTaskbar = false;
				dialog.ClientSize = new Size(320, 380);

				// Because the list is Sorted, the saved file is alphabetical; MultiExtended lets
				// one click of Remove drop several words.
				ListBox wordList = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, Sorted = true, SelectionMode = SelectionMode.MultiExtended };
				wordList.Items.AddRange(words.ToArray());
				TextBox newWord = new TextBox { Dock = DockStyle.Fill };
				Button addButton = new Button { Text = "Add", Dock = DockStyle.Right, Width = 70 };
				Panel addPanel = new Panel { Dock = DockStyle.Top, Height = 26 };
				addPanel.Controls.Add(newWord);
				addPanel.Controls.Add(addButton);
				addButton.Click += (sender, e) =>
				{
					string word = newWord.Text.Trim();
					// The Contains check is case-sensitive, so "Paris" and "paris" can both be
					// added, but an exact repeat cannot.
					if (word.Length > 0 && !wordList.Items.Contains(word))
					{
						wordList.Items.Add(word);
					}
					// The box is cleared and refocused even when the word was rejected, ready for
					// the next entry.
					newWord.Clear();
					newWord.Focus();
				};

				Button removeButton = new Button { Text = "Remove" };
				removeButton.Click += (sender, e) =>
				{
					// The selection is copied first, because removing items while enumerating
					// SelectedItems would change that collection during the loop.
					List<object> selected = new List<object>();
					foreach (object item in wordList.SelectedItems)
					{
						selected.Add(item);
					}
					foreach (object item in selected)
					{
						wordList.Items.Remove(item);
					}
				};
				Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
				Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
				FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
				buttons.Controls.Add(cancelButton);
				buttons.Controls.Add(okButton);
				// RightToLeft flow puts Cancel at the far right, then OK, then Remove.
				buttons.Controls.Add(removeButton);

				// The Fill list is added first so that the docked Top and Bottom panels take their
				// edges and the list fills the rest.
				dialog.Controls.Add(wordList);
				dialog.Controls.Add(addPanel);
				dialog.Controls.Add(buttons);
				dialog.AcceptButton = okButton;
				dialog.CancelButton = cancelButton;

				if (dialog.ShowDialog(owner) == DialogResult.OK)
				{
					string folder = Path.GetDirectoryName(path);
					// The folder is created on the first save, when it does not exist yet.
					if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
					{
						Directory.CreateDirectory(folder);
					}
					List<string> saved = new List<string>();
					foreach (object item in wordList.Items)
					{
						saved.Add(item.ToString());
					}
					// WriteAllLines overwrites the file with the list in its current sorted order.
					File.WriteAllLines(path, saved.ToArray());
				}
			}
		}
	}
}
