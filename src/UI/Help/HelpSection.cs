using System;
using System.Text;

using PrivaLia.Utility;

namespace PrivaLia.AppClient.UI.Help
{
	/// <summary>
	/// Represents a 'Section' of a HTML page used to help the user.
	/// </summary>
	public class HelpSection
	{
		#region Member Variables

		/// <summary>
		/// Height percentage used for a blank placeholder row.
		/// </summary>
		private const int FullHeight = 80;

		private string sectionHeader = String.Empty;
		private string sectionBody   = String.Empty;
		private int    sectionPercent = 20;

		#endregion
	
		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public HelpSection()
		{
		}

		#endregion

		#region Public Properties

		public string SectionHeader
		{
			get { return sectionHeader; }
			set { sectionHeader = value; }
		}

		public string SectionBody
		{
			get { return sectionBody; }
			set { sectionBody = value; }
		}

		public int SectionPercent
		{
			get { return sectionPercent; }
			set { sectionPercent = value; }
		}

		/// <summary>
		/// Returns true if the section has body content
		/// </summary>
		public bool Visible
		{
			// Only the body decides visibility; a header with an empty body renders nothing.
			get { return StringEval.HasValue(sectionBody); }
		}

		#endregion

		#region Public Methods
		
		/// <summary>
		/// Generates the HTML for this section
		/// </summary>
		/// <returns></returns>
		public string RenderSection()
		{
			if (!Visible)
			{
				return String.Empty;
			}

			StringBuilder builder = new StringBuilder();
			// Header and body are inserted without HTML encoding, so any markup they contain is
			// emitted as is.
			builder.AppendFormat("<tr><td valign='bottom' class='Title'><div class='TitleText'>{0}</div></td></tr>", sectionHeader);
			// With the default of 20, the content row gets height='20%'.
			builder.AppendFormat("<tr><td valign='top' height='{0}%' class='Content'><div class='ContentText'>{1}</div></td></tr>", sectionPercent, sectionBody);

			return builder.ToString();
		}

		/// <summary>
		/// Clears the data in this section
		/// </summary>
		public void Clear()
		{
			sectionHeader = String.Empty;
			sectionBody   = String.Empty;
			sectionPercent = 20;
		}

		/// <summary>
		/// Use this method to display a blank (invisible) &lt;TR&gt; element using the size assigned
		/// to a normal section
		/// </summary>
		/// <returns></returns>
		public static string RenderBlankSection()
		{
			StringBuilder builder = new StringBuilder();
			builder.AppendFormat("<tr><td valign='top' height='{0}%'></td></tr>", HelpSection.FullHeight);

			return builder.ToString();
		}

		#endregion
	}
}
