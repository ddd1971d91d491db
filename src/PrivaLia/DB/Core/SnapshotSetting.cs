using System;
using System.Data;
using System.Globalization;
using System.Net;
using System.Text;

namespace PrivaLia.DB.Core
{
	/// <summary>
	/// A bookmark (snapshot): a sheet and the data context it showed.
	/// </summary>
	[Serializable]
	public class SnapshotSetting
	{
		/// <summary>An empty bookmark (for deserialization).</summary>
		public SnapshotSetting()
		{
		}

		/// <summary>A bookmark of the sheet (record id and class name) showing the context.</summary>
		public SnapshotSetting(string name, long recordId, string className, DataSetCV contextDS)
		{
			Name = name;
			RecordId = recordId;
			ClassName = className;
			ContextDS = contextDS;
		}

		/// <summary>The bookmark's name.</summary>
		public string Name { get; set; }

		/// <summary>The record id of the sheet.</summary>
		public long RecordId { get; set; }

		/// <summary>The class name of the sheet.</summary>
		public string ClassName { get; set; }

		/// <summary>The current rows the sheet showed.</summary>
		public DataSetCV ContextDS { get; set; }

		/// <summary>True when the bookmark is among the user's favourites.</summary>
		public bool IsFavorite { get; set; }

		/// <summary>The context described for the help panel (HTML): per table, the key values of its row.</summary>
		public string RichTextContextDesc
		{
			get
			{
				if (ContextDS == null)
				{
					return string.Empty;
				}
				StringBuilder text = new StringBuilder();
				foreach (DataTable table in ContextDS.Tables)
				{
					if (table.Rows.Count == 0)
					{
						continue;
					}
					DataColumn[] columns = table.PrimaryKey;
					if (columns.Length == 0)
					{
						columns = new DataColumn[table.Columns.Count];
						table.Columns.CopyTo(columns, 0);
					}
					text.AppendFormat("<b>{0}</b>:", WebUtility.HtmlEncode(table.TableName));
					foreach (DataColumn column in columns)
					{
						text.AppendFormat(" {0}={1}", WebUtility.HtmlEncode(column.ColumnName),
							WebUtility.HtmlEncode(Convert.ToString(table.Rows[0][column], CultureInfo.CurrentCulture)));
					}
					text.Append("<br />");
				}
				return text.ToString();
			}
		}
	}
}
