// Stand-in for DataDynamics.ActiveReports.ActiveReport, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using ClosedXML.Excel;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// A report over a data source. Run() lays the source's rows out as a table (one column per data column, the
	/// data table's name as the title); the Output* methods write that table as PDF (PDFsharp), HTML, RTF, an Excel
	/// workbook (ClosedXML) or tab-separated text; Print prints it.
	/// </summary>
	public class ActiveReport
	{
		/// <summary>
		/// Where a report stands: not run yet, running, or run.
		/// </summary>
		public enum ReportState
		{
			/// <summary>Not run yet.</summary>
			Inactive,
			/// <summary>Running.</summary>
			InProgress,
			/// <summary>Run; its document can be written.</summary>
			Completed
		}

		private ReportState state = ReportState.Inactive;
		private string title = string.Empty;
		private string[] columnCaptions = new string[0];
		private readonly List<object[]> rows = new List<object[]>();

		/// <summary>
		/// Whether the report has been run.
		/// </summary>
		public ReportState State
		{
			get { return state; }
		}

		/// <summary>
		/// The data: a DataTable, a DataView, or a DataSet (with DataMember naming the table, else its first table).
		/// </summary>
		public object DataSource { get; set; }

		/// <summary>
		/// The table of a DataSet data source to report on.
		/// </summary>
		public string DataMember { get; set; }

		/// <summary>
		/// Reads the data source and lays out the report; State is Completed afterwards.
		/// </summary>
		public void Run()
		{
			state = ReportState.InProgress;
			try
			{
				DataView view = GetDataView();
				rows.Clear();
				if (view == null)
				{
					title = string.Empty;
					columnCaptions = new string[0];
				}
				else
				{
					DataTable table = view.Table;
					title = table.TableName ?? string.Empty;
					columnCaptions = new string[table.Columns.Count];
					for (int i = 0; i < table.Columns.Count; i++)
					{
						columnCaptions[i] = table.Columns[i].Caption;
					}
					foreach (DataRowView rowView in view)
					{
						rows.Add((object[])rowView.Row.ItemArray.Clone());
					}
				}
				state = ReportState.Completed;
			}
			catch
			{
				state = ReportState.Inactive;
				throw;
			}
		}

		/// <summary>
		/// Writes the report to fileName as a PDF document.
		/// </summary>
		public void OutputAsPDF(string fileName)
		{
			CheckCompleted(fileName);
			ReportPdfWriter.Write(fileName, title, columnCaptions, GetTextRows());
		}

		/// <summary>
		/// Prints the report (title, then a line per row, fields at tab stops) on the default printer, after the
		/// print dialog when showPrintDialog; false when the dialog was cancelled.
		/// </summary>
		public bool Print(bool showPrintDialog)
		{
			CheckCompleted(title + " ");
			using (PrintDocument document = new PrintDocument { DocumentName = title })
			using (Font font = new Font(FontFamily.GenericMonospace, 9f))
			using (StringFormat format = new StringFormat())
			{
				if (showPrintDialog)
				{
					using (PrintDialog dialog = new PrintDialog { Document = document, UseEXDialog = true })
					{
						if (dialog.ShowDialog() != DialogResult.OK)
						{
							return false;
						}
					}
				}
				format.SetTabStops(0f, new[] { 120f });
				List<string> lines = new List<string> { title, string.Join("\t", columnCaptions) };
				foreach (string[] row in GetTextRows())
				{
					lines.Add(string.Join("\t", row));
				}
				int next = 0;
				document.PrintPage += (sender, e) =>
				{
					float y = e.MarginBounds.Top;
					float height = font.GetHeight(e.Graphics);
					while (next < lines.Count && y + height <= e.MarginBounds.Bottom)
					{
						e.Graphics.DrawString(lines[next++], font, Brushes.Black, e.MarginBounds.Left, y, format);
						y += height;
					}
					e.HasMorePages = next < lines.Count;
				};
				document.Print();
			}
			return true;
		}

		/// <summary>
		/// Writes the report to fileName as an HTML page holding a table.
		/// </summary>
		public void OutputAsHTML(string fileName)
		{
			CheckCompleted(fileName);
			StringBuilder html = new StringBuilder();
			html.AppendLine("<!DOCTYPE html>");
			html.AppendLine("<html><head><meta charset=\"utf-8\"/>");
			html.AppendFormat("<title>{0}</title>", WebUtility.HtmlEncode(title)).AppendLine();
			html.AppendLine("<style>table{border-collapse:collapse}th,td{border:1px solid #999;padding:2px 6px;font:9pt sans-serif}th{background:#ddd}</style>");
			html.AppendLine("</head><body>");
			if (title.Length > 0)
			{
				html.AppendFormat("<h1>{0}</h1>", WebUtility.HtmlEncode(title)).AppendLine();
			}
			html.AppendLine("<table>");
			html.Append("<tr>");
			foreach (string caption in columnCaptions)
			{
				html.AppendFormat("<th>{0}</th>", WebUtility.HtmlEncode(caption));
			}
			html.AppendLine("</tr>");
			foreach (string[] row in GetTextRows())
			{
				html.Append("<tr>");
				foreach (string cell in row)
				{
					html.AppendFormat("<td>{0}</td>", WebUtility.HtmlEncode(cell));
				}
				html.AppendLine("</tr>");
			}
			html.AppendLine("</table>");
			html.AppendLine("</body></html>");
			File.WriteAllText(fileName, html.ToString(), new UTF8Encoding(false));
		}

		/// <summary>
		/// Writes the report to fileName as an RTF document holding a table.
		/// </summary>
		public void OutputAsRTF(string fileName)
		{
			CheckCompleted(fileName);
			const int pageWidthTwips = 9360;
			StringBuilder rtf = new StringBuilder();
			rtf.Append(@"{\rtf1\ansi\deff0{\fonttbl{\f0\fswiss Arial;}}\f0\fs18").AppendLine();
			if (title.Length > 0)
			{
				rtf.Append(@"{\pard\b\fs28 ").Append(EscapeRtf(title)).Append(@"\par}").AppendLine();
			}
			int cellWidth = columnCaptions.Length > 0 ? pageWidthTwips / columnCaptions.Length : pageWidthTwips;
			AppendRtfRow(rtf, columnCaptions, cellWidth, true);
			foreach (string[] row in GetTextRows())
			{
				AppendRtfRow(rtf, row, cellWidth, false);
			}
			rtf.Append(@"\pard\par}");
			File.WriteAllText(fileName, rtf.ToString(), Encoding.ASCII);
		}

		/// <summary>
		/// Writes the report to fileName as an Office Open XML workbook with one worksheet; numbers stay numbers.
		/// </summary>
		public void OutputAsExcel(string fileName)
		{
			CheckCompleted(fileName);
			using (XLWorkbook workbook = new XLWorkbook())
			{
				IXLWorksheet sheet = workbook.AddWorksheet(SheetName());
				for (int col = 0; col < columnCaptions.Length; col++)
				{
					IXLCell cell = sheet.Cell(1, col + 1);
					cell.SetValue(columnCaptions[col]);
					cell.Style.Font.Bold = true;
				}
				for (int row = 0; row < rows.Count; row++)
				{
					object[] values = rows[row];
					for (int col = 0; col < values.Length; col++)
					{
						SetExcelValue(sheet.Cell(row + 2, col + 1), values[col]);
					}
				}
				// ClosedXML refuses file names not ending in .xlsx, so the workbook goes through a stream.
				using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
				{
					workbook.SaveAs(stream);
				}
			}
		}

		/// <summary>
		/// Writes the report to fileName as text: a header line, then one line per row, fields separated by tabs.
		/// </summary>
		public void OutputAsText(string fileName)
		{
			CheckCompleted(fileName);
			StringBuilder text = new StringBuilder();
			text.AppendLine(string.Join("\t", Array.ConvertAll(columnCaptions, ToTextField)));
			foreach (string[] row in GetTextRows())
			{
				text.AppendLine(string.Join("\t", Array.ConvertAll(row, ToTextField)));
			}
			File.WriteAllText(fileName, text.ToString(), new UTF8Encoding(false));
		}

		private DataView GetDataView()
		{
			object source = DataSource;
			if (source == null)
			{
				return null;
			}
			DataTable table = source as DataTable;
			if (table != null)
			{
				return table.DefaultView;
			}
			DataView view = source as DataView;
			if (view != null)
			{
				return view;
			}
			DataSet dataSet = source as DataSet;
			if (dataSet != null)
			{
				if (!string.IsNullOrEmpty(DataMember))
				{
					if (!dataSet.Tables.Contains(DataMember))
					{
						throw new InvalidOperationException(string.Format("The data set holds no table named {0}.", DataMember));
					}
					return dataSet.Tables[DataMember].DefaultView;
				}
				return dataSet.Tables.Count > 0 ? dataSet.Tables[0].DefaultView : null;
			}
			throw new NotSupportedException(string.Format("A report cannot read a data source of type {0}.", source.GetType().FullName));
		}

		private void CheckCompleted(string fileName)
		{
			if (state != ReportState.Completed)
			{
				throw new InvalidOperationException("The report has not been run.");
			}
			if (string.IsNullOrEmpty(fileName))
			{
				throw new ArgumentException("A file name is needed.", "fileName");
			}
		}

		private List<string[]> GetTextRows()
		{
			List<string[]> textRows = new List<string[]>(rows.Count);
			foreach (object[] values in rows)
			{
				string[] texts = new string[values.Length];
				for (int i = 0; i < values.Length; i++)
				{
					texts[i] = FormatValue(values[i]);
				}
				textRows.Add(texts);
			}
			return textRows;
		}

		private static string FormatValue(object value)
		{
			if (value == null || value is DBNull)
			{
				return string.Empty;
			}
			IFormattable formattable = value as IFormattable;
			return formattable != null ? formattable.ToString(null, CultureInfo.CurrentCulture) : value.ToString();
		}

		private static void SetExcelValue(IXLCell cell, object value)
		{
			if (value == null || value is DBNull)
			{
				return;
			}
			switch (Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.Byte:
				case TypeCode.SByte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					cell.SetValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
					break;
				case TypeCode.Boolean:
					cell.SetValue((bool)value);
					break;
				case TypeCode.DateTime:
					cell.SetValue((DateTime)value);
					break;
				default:
					cell.SetValue(FormatValue(value));
					break;
			}
		}

		private string SheetName()
		{
			// Excel sheet names: at most 31 characters, none of : \ / ? * [ ]
			StringBuilder name = new StringBuilder();
			foreach (char c in title)
			{
				if (":\\/?*[]".IndexOf(c) < 0)
				{
					name.Append(c);
				}
			}
			string result = name.ToString().Trim();
			if (result.Length == 0)
			{
				return "Report";
			}
			return result.Length > 31 ? result.Substring(0, 31) : result;
		}

		private static string ToTextField(string value)
		{
			return value.Replace("\t", " ").Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');
		}

		private static void AppendRtfRow(StringBuilder rtf, string[] cells, int cellWidth, bool header)
		{
			if (cells.Length == 0)
			{
				return;
			}
			rtf.Append(@"\trowd\trgaph60");
			for (int i = 1; i <= cells.Length; i++)
			{
				rtf.Append(@"\clbrdrt\brdrs\clbrdrl\brdrs\clbrdrb\brdrs\clbrdrr\brdrs\cellx").Append(cellWidth * i);
			}
			rtf.AppendLine();
			foreach (string cell in cells)
			{
				rtf.Append(@"\pard\intbl");
				rtf.Append(header ? @"\b " : " ");
				rtf.Append(EscapeRtf(cell));
				rtf.Append(header ? @"\b0\cell " : @"\cell ");
			}
			rtf.Append(@"\row").AppendLine();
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
					case '\r':
						break;
					case '\n':
						escaped.Append(@"\line ");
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
