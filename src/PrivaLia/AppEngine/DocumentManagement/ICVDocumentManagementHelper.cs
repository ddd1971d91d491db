/*
 * Declares the document operations that engine code can ask for against a data view context. These
 * are streaming a file of a given type from a table and where clause, printing an RTF field as
 * text, building PDFs from an RTF field or a named report, and capturing a signature image of a
 * given size.
 */
using PrivaLia.DB.Core;
using System.Drawing;
using System;

namespace PrivaLia.AppEngine.DocumentManagement
{
	public interface ICVDocumentManagementHelper
	{
		void StreamFile(DataViewContext dataViewContext, StreamingFileType fileType, string fileName, string tableName, string where);

		string PrintRTFAsText(DataViewContext dataViewContext, string fileName, string rtfTableName, string rtfFieldName, string printerName);

		/// <summary>
		/// The PDF calls take a print mode, a documents table and field, an expression and a silo
		/// table, which are passed through unchanged to the implementation.
		/// </summary>
		string GeneratePDFFromRTF(DataViewContext dataViewContext, string reportName, string rtfTableName, string rtfFieldName, ReportPrintMode mode, string cvDocsTableName, string cvDocsFieldName, string expression, string siloTableName);

		string GeneratePDFFromReport(DataViewContext dataViewContext, string reportName, ReportPrintMode mode, string cvDocsTableName, string cvDocsFieldName, string expression, string siloTableName);

		System.Drawing.Image GetSignature(int width, int height, bool saveImage, string imageName, bool showMessageBox, string prompt);
	}
}
