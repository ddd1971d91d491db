// Stand-in for OTCLIENTSEARCHLib.ClientSearchClass, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace OTCLIENTSEARCHLib
{
	/// <summary>
	/// Runs a saved search of the imaging client with prompt values. The real component hands the search to the
	/// installed imaging client, which shows the results; this stand-in checks the request and shows it.
	/// </summary>
	public class ClientSearchClass
	{
		private readonly List<KeyValuePair<string, string>> prompts = new List<KeyValuePair<string, string>>();

		/// <summary>
		/// The name of the saved search to run.
		/// </summary>
		public string QueryName { get; set; }

		/// <summary>
		/// Gives the search's prompt named name the value value.
		/// </summary>
		public void AddPrompt(string name, string value)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentException("A prompt needs a name.", "name");
			}
			prompts.RemoveAll(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase));
			prompts.Add(new KeyValuePair<string, string>(name, value));
		}

		/// <summary>
		/// Runs the search; showResults shows what was run.
		/// </summary>
		public void Execute(bool showResults)
		{
			if (string.IsNullOrEmpty(QueryName))
			{
				throw new InvalidOperationException("No saved search is named (QueryName is empty).");
			}
			if (!showResults)
			{
				return;
			}
			StringBuilder text = new StringBuilder();
			text.AppendFormat("Search: {0}", QueryName);
			foreach (KeyValuePair<string, string> prompt in prompts)
			{
				text.AppendLine();
				text.AppendFormat("{0} = {1}", prompt.Key, prompt.Value);
			}
			MessageBox.Show(text.ToString(), "Client Search", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
}
