using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using PrivaLia.DB.SearchEngine;

namespace PrivaLia.DB.Core
{
	/// <summary>
	/// A saved search: conditions on table fields, run by the server.
	/// </summary>
	[Serializable]
	public class DBSearch : DBNavItem
	{
		private readonly List<SearchCriterion> criteria = new List<SearchCriterion>();

		/// <summary>An unnamed search.</summary>
		public DBSearch()
		{
		}

		/// <summary>A search with a name.</summary>
		public DBSearch(string name)
			: base(name)
		{
		}

		/// <summary>The name the user sees and edits.</summary>
		public string DisplayName { get; set; }

		/// <summary>True when the search returns every matching record instead of a first batch.</summary>
		public bool RetrieveAllData { get; set; }

		/// <summary>True when other users may use the search.</summary>
		public bool IsPublic { get; set; }

		/// <summary>The user who saved the search (the server sets it).</summary>
		public string Owner { get; set; }

		/// <summary>The conditions.</summary>
		public List<SearchCriterion> Criteria
		{
			get { return criteria; }
		}

		/// <summary>The display name, or the name when there is none, with the table.</summary>
		public override string ExpandedDisplayName
		{
			get
			{
				string name = string.IsNullOrEmpty(DisplayName) ? Name : DisplayName;
				return string.IsNullOrEmpty(TableName) ? name : string.Format("{0} ({1})", name, TableName);
			}
		}

		/// <summary>Makes the display name the search's name as well.</summary>
		public void SetNameAsDisplayName()
		{
			Name = DisplayName;
		}

		/// <summary>True when a condition is on that table field (case ignored).</summary>
		public bool UsesTableField(string tableName, string fieldName)
		{
			foreach (SearchCriterion criterion in criteria)
			{
				if (string.Equals(criterion.TableName, tableName, StringComparison.OrdinalIgnoreCase) &&
					string.Equals(criterion.FieldName, fieldName, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>The search described for the help panel (HTML): its name and one line per condition.</summary>
		public string GetRichTextContextDesc()
		{
			StringBuilder text = new StringBuilder();
			text.AppendFormat("<b>{0}</b><br />", WebUtility.HtmlEncode(ExpandedDisplayName ?? string.Empty));
			foreach (SearchCriterion criterion in criteria)
			{
				text.AppendFormat("{0}<br />", WebUtility.HtmlEncode(criterion.ToString()));
			}
			return text.ToString();
		}
	}
}
