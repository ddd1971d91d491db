using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PrivaLia.WinFormCore
{
	/// <summary>
	/// Shows an HTML page (help, trace details) in a read-only rich text box, because the WebBrowser control does not
	/// work under Mono. Block tags break lines, list items get bullets, table cells are separated by tabs, and bold
	/// tags, headings and elements whose CSS class names a title (Title, TitleText, TitleTextSmall) show in bold.
	/// </summary>
	public class BrowserPanel : UserControl
	{
		private static readonly Regex TokenRegex = new Regex(@"<!--.*?-->|<(/?)([a-zA-Z][a-zA-Z0-9]*)([^>]*)>|[^<]+|<", RegexOptions.Singleline | RegexOptions.Compiled);
		private static readonly Regex ClassRegex = new Regex(@"class\s*=\s*(?:'([^']*)'|""([^""]*)""|([^\s>]+))", RegexOptions.IgnoreCase | RegexOptions.Compiled);
		private static readonly Regex BoldStyleRegex = new Regex(@"font-weight\s*:\s*bold", RegexOptions.IgnoreCase | RegexOptions.Compiled);
		private static readonly Regex WhiteSpaceRegex = new Regex(@"\s+", RegexOptions.Compiled);

		private readonly Label titleLabel;
		private readonly RichTextBox pageBox;

		/// <summary>
		/// A panel whose title shows above the page.
		/// </summary>
		public BrowserPanel(string title)
			: this(title, true)
		{
		}

		/// <summary>
		/// A panel with the given title; showTitle decides whether the title shows above the page.
		/// </summary>
		public BrowserPanel(string title, bool showTitle)
		{
			titleLabel = new Label();
			pageBox = new RichTextBox();
			SuspendLayout();

			titleLabel.Text = title;
			titleLabel.Dock = DockStyle.Top;
			titleLabel.Height = 20;
			titleLabel.TextAlign = ContentAlignment.MiddleLeft;
			titleLabel.Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
			titleLabel.Visible = showTitle;

			pageBox.Dock = DockStyle.Fill;
			pageBox.ReadOnly = true;
			pageBox.BorderStyle = BorderStyle.None;
			pageBox.BackColor = SystemColors.Window;
			pageBox.DetectUrls = false;
			pageBox.WordWrap = true;

			Controls.Add(pageBox);
			Controls.Add(titleLabel);
			Text = title;
			Name = "BrowserPanel";
			ResumeLayout(false);
		}

		/// <summary>
		/// Shows the page given as HTML; an empty string clears the panel.
		/// </summary>
		public void LoadPage(string html)
		{
			if (IsDisposed)
			{
				return;
			}
			pageBox.Rtf = HtmlToRtf(html ?? string.Empty);
			pageBox.SelectionStart = 0;
			pageBox.SelectionLength = 0;
		}

		/// <summary>
		/// Turns HTML into RTF text with bold runs, line breaks, bullets and tab-separated cells.
		/// </summary>
		private static string HtmlToRtf(string html)
		{
			StringBuilder rtf = new StringBuilder();
			rtf.Append(@"{\rtf1\ansi\deff0{\fonttbl{\f0\fswiss ");
			rtf.Append(EscapeRtf(SystemFonts.DefaultFont.FontFamily.Name));
			rtf.Append(@";}}\f0\fs17 ");

			// Each open element remembers whether it switched bold on, so its end tag switches it back.
			Stack<KeyValuePair<string, bool>> open = new Stack<KeyValuePair<string, bool>>();
			int boldDepth = 0;
			bool atLineStart = true;
			bool pendingSpace = false;
			int skipDepth = 0;

			foreach (Match token in TokenRegex.Matches(html))
			{
				string value = token.Value;
				if (value.StartsWith("<!--", StringComparison.Ordinal))
				{
					continue;
				}
				if (!token.Groups[2].Success)
				{
					if (skipDepth > 0)
					{
						continue;
					}
					string text = WhiteSpaceRegex.Replace(WebUtility.HtmlDecode(value), " ");
					if (text.Length == 0)
					{
						continue;
					}
					if (text[0] == ' ')
					{
						pendingSpace = !atLineStart;
						text = text.TrimStart(' ');
					}
					if (text.Length == 0)
					{
						continue;
					}
					bool trailingSpace = text[text.Length - 1] == ' ';
					text = text.TrimEnd(' ');
					if (pendingSpace)
					{
						rtf.Append(' ');
					}
					rtf.Append(EscapeRtf(text));
					atLineStart = false;
					pendingSpace = trailingSpace;
					continue;
				}

				bool closing = token.Groups[1].Value == "/";
				string name = token.Groups[2].Value.ToLowerInvariant();
				string attributes = token.Groups[3].Value;

				if (name == "script" || name == "style" || name == "head")
				{
					skipDepth = closing ? Math.Max(0, skipDepth - 1) : skipDepth + 1;
					continue;
				}
				if (skipDepth > 0)
				{
					continue;
				}

				switch (name)
				{
					case "br":
						rtf.Append(@"\line ");
						atLineStart = true;
						pendingSpace = false;
						continue;
					case "li":
						if (!closing)
						{
							if (!atLineStart)
							{
								rtf.Append(@"\line ");
							}
							rtf.Append(@"\u8226? ");
							atLineStart = true;
							pendingSpace = false;
						}
						break;
					case "td":
					case "th":
						if (closing)
						{
							pendingSpace = false;
							if (!atLineStart)
							{
								rtf.Append(@"\tab ");
							}
						}
						break;
					case "p":
					case "div":
					case "tr":
					case "table":
					case "ul":
					case "ol":
					case "h1":
					case "h2":
					case "h3":
					case "h4":
					case "h5":
					case "h6":
						if (!atLineStart)
						{
							rtf.Append(@"\line ");
							atLineStart = true;
						}
						pendingSpace = false;
						break;
				}

				if (attributes.EndsWith("/", StringComparison.Ordinal) || name == "img" || name == "hr" || name == "input" || name == "meta" || name == "link")
				{
					continue;
				}

				if (!closing)
				{
					bool bold = name == "b" || name == "strong" || (name.Length == 2 && name[0] == 'h' && char.IsDigit(name[1]))
						|| IsTitleClass(attributes) || BoldStyleRegex.IsMatch(attributes);
					if (bold)
					{
						if (boldDepth == 0)
						{
							rtf.Append(@"\b ");
						}
						boldDepth++;
					}
					open.Push(new KeyValuePair<string, bool>(name, bold));
				}
				else
				{
					// Closes the nearest open element of that name and everything left open inside it.
					if (!ContainsElement(open, name))
					{
						continue;
					}
					while (open.Count > 0)
					{
						KeyValuePair<string, bool> element = open.Pop();
						if (element.Value)
						{
							boldDepth--;
							if (boldDepth == 0)
							{
								rtf.Append(@"\b0 ");
							}
						}
						if (element.Key == name)
						{
							break;
						}
					}
				}
			}
			rtf.Append('}');
			return rtf.ToString();
		}

		private static bool ContainsElement(Stack<KeyValuePair<string, bool>> open, string name)
		{
			foreach (KeyValuePair<string, bool> element in open)
			{
				if (element.Key == name)
				{
					return true;
				}
			}
			return false;
		}

		private static bool IsTitleClass(string attributes)
		{
			Match match = ClassRegex.Match(attributes);
			if (!match.Success)
			{
				return false;
			}
			string classes = match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Success ? match.Groups[2].Value : match.Groups[3].Value;
			foreach (string cssClass in classes.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (cssClass.StartsWith("Title", StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		private static string EscapeRtf(string text)
		{
			StringBuilder escaped = new StringBuilder(text.Length);
			foreach (char c in text)
			{
				switch (c)
				{
					case '\\':
						escaped.Append(@"\\");
						break;
					case '{':
						escaped.Append(@"\{");
						break;
					case '}':
						escaped.Append(@"\}");
						break;
					case '\t':
						escaped.Append(@"\tab ");
						break;
					default:
						if (c > 127)
						{
							escaped.Append(@"\u").Append((int)(short)c).Append('?');
						}
						else
						{
							escaped.Append(c);
						}
						break;
				}
			}
			return escaped.ToString();
		}
	}
}
