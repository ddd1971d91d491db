using PrivaLia.Application;
using PrivaLia.Application.Expressions.ExpressionManager;
using PrivaLia.AppEngine.DocumentManagement;
using PrivaLia.AppSpec.Settings;
using PrivaLia.Config;
using PrivaLia.DB.Core;
using PrivaLia.Utility;
using Stellent.IBPM.Interop.Common;
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppUIWinForm.Instrumentation;

namespace PrivaLia.AppUICommon.Controllers
{
	/// <summary>
	/// Controller of document management: the repository settings, the remembered answers of the
	/// upload and delete prompts, and document and report generation. Prompts, pickers and viewers
	/// are the program's: it implements the abstract members.
	/// </summary>
	public abstract class DocumentManagementController : BaseController
	{
		private UserToken userToken;

		/// <summary>
		/// Creates the controller; every prompt is asked until the user ticks "don't ask again".
		/// </summary>
		protected DocumentManagementController()
		{
			PromptToDeleteDocuments = true;
			PromptAutoUploadToRepository = true;
			PromptAutoDeleteLocalCopies = true;
		}

		#region State

		/// <summary>
		/// The environment's document management settings.
		/// </summary>
		public DocumentManagementSettings DocumentManagementSettings
		{
			get { return RuntimeSettings.DocumentManagementSettings; }
		}

		/// <summary>
		/// The kind of document repository of the environment; None until the settings arrive.
		/// </summary>
		public DocumentManagementType DocumentManagementType
		{
			get
			{
				DocumentManagementSettings settings = DocumentManagementSettings;
				return settings != null ? settings.DocumentManagementType : DocumentManagementType.None;
			}
		}

		/// <summary>
		/// The remembered answer to "upload this file (automation) to the repository?".
		/// </summary>
		public bool UploadToRepositoryForAutomation { get; set; }

		/// <summary>
		/// Whether clearing a document asks first.
		/// </summary>
		public bool PromptToDeleteDocuments { get; set; }

		/// <summary>
		/// Whether uploading to the default repository asks first.
		/// </summary>
		public bool PromptAutoUploadToRepository { get; set; }

		/// <summary>
		/// The remembered answer to "upload this file to the default repository?".
		/// </summary>
		public bool AutoUploadToRepository { get; set; }

		/// <summary>
		/// Whether removing the local copies of uploaded files asks first.
		/// </summary>
		public bool PromptAutoDeleteLocalCopies { get; set; }

		/// <summary>
		/// The remembered answer to "remove the local copies?".
		/// </summary>
		public bool AutoDeleteLocalCopies { get; set; }

		#endregion

		#region Documents and reports

		/// <summary>
		/// The user's session with the imaging (Stellent) server.
		/// </summary>
		protected UserToken GetUserToken()
		{
			return userToken ?? (userToken = new UserToken());
		}

		/// <summary>
		/// Moves the document's file to the repository (the server's file store) and keeps its path
		/// there in the document; false when it could not be moved.
		/// </summary>
		public virtual bool ChangeRepositoryForDocument(DocumentCV document, string tableName, string templateName, string privaLiaDocumentsTableName)
		{
			try
			{
				SerializableFile file = new SerializableFile();
				file.Load(document.Path);
				document.Path = CVEngine.Instance.UploadFile(file);
				return true;
			}
			catch (Exception ex)
			{
				AppUIWinFormInstrumentor.AppUIWinFormMessages.Error(ex);
				return false;
			}
		}

		/// <summary>
		/// Makes a PDF (fileName.pdf in the user's cache) of the text of the RTF field's current value
		/// and returns its path.
		/// </summary>
		protected string PrintRTFAsText(DataViewContext dataViewContext, string fileName, string rtfTableName, string rtfFieldName)
		{
			DataTable lines = new DataTable(fileName);
			lines.Columns.Add(rtfFieldName);
			using (RichTextBox text = new RichTextBox { Rtf = dataViewContext.DBGetStr(rtfTableName, rtfFieldName) })
			{
				foreach (string line in text.Lines)
				{
					lines.Rows.Add(line);
				}
			}
			ActiveReport report = new ActiveReport { DataSource = lines };
			report.Run();
			string path = CVEngine.Instance.Cache.GetFilePath(Path.GetFileNameWithoutExtension(fileName) + ".pdf");
			report.OutputAsPDF(path);
			return path;
		}

		/// <summary>
		/// Makes a PDF of the RTF field, stores it as a document and returns the document's path; the
		/// RTF itself (the Word report) is written beside it, its path in wordReportPath.
		/// </summary>
		protected string GeneratePDFFromRTF(DataViewContext dataViewContext, string reportName, string rtfTableName, string rtfFieldName, string cvDocsTableName, string cvDocsFieldName, string expression, string siloTableName, out string wordReportPath)
		{
			wordReportPath = CVEngine.Instance.Cache.GetFilePath(reportName + ".rtf");
			File.WriteAllText(wordReportPath, dataViewContext.DBGetStr(rtfTableName, rtfFieldName));
			SerializableFile pdf = new SerializableFile();
			pdf.Load(PrintRTFAsText(dataViewContext, reportName, rtfTableName, rtfFieldName));
			string expressionResult = string.IsNullOrEmpty(expression) ? string.Empty : FireExpression(dataViewContext, expression, ExpressionCategory.DocumentManagement).ResultAsString;
			string pdfPath;
			return SavePDF(dataViewContext, reportName, pdf, expressionResult, cvDocsTableName, cvDocsFieldName, siloTableName, out pdfPath);
		}

		/// <summary>
		/// Saves the report's PDF in the user's cache (named by the expression's result, else by the
		/// report), uploads it to the repository when the user agrees, and records the document's path
		/// in the documents field of the context; returns that path, the local file's in reportFilePath.
		/// </summary>
		protected string SavePDF(DataViewContext dataViewContext, string reportName, SerializableFile reportFile, string expressionResult, string cvDocsTableName, string cvDocsFieldName, string siloTableName, out string reportFilePath)
		{
			reportFile.FileName = (StringEval.HasValue(expressionResult) ? expressionResult : reportName) + ".pdf";
			reportFilePath = CVDataProvider.SaveFile(reportFile);
			string documentPath = PromptToUploadToRepositoryForAutomation() ? CVEngine.Instance.UploadFile(reportFile) : reportFilePath;
			if (StringEval.HasValue(cvDocsTableName) && StringEval.HasValue(cvDocsFieldName))
			{
				dataViewContext.DBSet(cvDocsTableName, cvDocsFieldName, documentPath);
			}
			return documentPath;
		}

		/// <summary>
		/// Evaluates the expression in the data context through the data controller.
		/// </summary>
		protected ExpressionInstance FireExpression(DataViewContext dataViewContext, string expressionName, ExpressionCategory category)
		{
			return ((DataController)CVEngine.Instance.Application).FireExpression(dataViewContext, expressionName, category);
		}

		/// <summary>
		/// Shows the document in the viewer of its repository, or opens its file.
		/// </summary>
		public void ViewDocument(DocumentCV document)
		{
			if (document is DocumentStellent)
			{
				if (StringEval.HasValue(((DocumentStellent)document).DefinedSearch))
					LoadStellentViewer(document);
				else
					LaunchStellentDocument(document);
			}
			else if (document is DocumentFortis)
				LoadFortisViewer(document);
			else if (DocumentManagementType == DocumentManagementType.Laserfiche)
				LoadLaserFiche(document);
			else if (StringEval.HasValue(document.Path))
				LaunchDocumentFilePath(document.Path);
			else
				WarnUser("The document has no file.");
		}

		/// <summary>
		/// The repository's document search: the user finds a document with the file picker and it is opened.
		/// </summary>
		public void SearchDocuments()
		{
			string[] files = SelectFiles(null, false);
			if (files != null)
				LaunchDocumentFilePath(files[0]);
		}

		/// <summary>
		/// Lets the user pick files and, when the user agrees, uploads them to the repository (then
		/// offers to remove the local copies); the repository's or the local paths, null on cancel or
		/// when an upload failed.
		/// </summary>
		public string[] AddDocuments(string initialDir, bool multiFileSelect)
		{
			string[] files = SelectFiles(initialDir, multiFileSelect);
			if (files == null || !PromptToUploadToRepository())
				return files;
			string[] stored = new string[files.Length];
			try
			{
				for (int i = 0; i < files.Length; i++)
				{
					SerializableFile file = new SerializableFile();
					file.Load(files[i]);
					stored[i] = CVEngine.Instance.UploadFile(file);
				}
			}
			catch (Exception ex)
			{
				AppUIWinFormInstrumentor.AppUIWinFormMessages.Error(ex);
				ShowUnsuccessfulUploadMessage();
				return null;
			}
			if (PromptToDeleteLocalFile())
				Array.ForEach(files, File.Delete);
			return stored;
		}

		/// <summary>
		/// Clears the documents field of the context when the user agrees; true when cleared.
		/// </summary>
		public bool ClearDocument(DataViewContext dataViewContext, string cvDocsTableName, string cvDocsFieldName)
		{
			if (!PromptToDeleteDocument())
				return false;
			dataViewContext.DBSet(cvDocsTableName, cvDocsFieldName, DBNull.Value);
			return true;
		}

		/// <summary>
		/// Copies the stored document to a folder the user picks; the copy's path, empty on cancel or without a document.
		/// </summary>
		public string CopyDocumentTo(string relativePath, string initialDir)
		{
			string source = StringEval.HasValue(relativePath) ? CVDataProvider.GetFilePath(relativePath) : string.Empty;
			if (!File.Exists(source))
			{
				WarnUser("The document has no file.");
				return string.Empty;
			}
			string folder = SelectFolder(initialDir);
			if (folder.Length == 0)
				return folder;
			string target = Path.Combine(folder, Path.GetFileName(relativePath));
			File.Copy(source, target, true);
			return target;
		}

		#endregion

		#region The program's

		/// <summary>Shows a warning to the user.</summary>
		protected abstract void WarnUser(string message);

		/// <summary>Asks (unless remembered) whether to upload a file of an automation to the repository.</summary>
		protected abstract bool PromptToUploadToRepositoryForAutomation();

		/// <summary>Asks (unless remembered) whether to clear a document.</summary>
		protected abstract bool PromptToDeleteDocument();

		/// <summary>Asks (unless remembered) whether to upload a file to the default repository.</summary>
		protected abstract bool PromptToUploadToRepository();

		/// <summary>Asks (unless remembered) whether to remove the local copies of uploaded files.</summary>
		protected abstract bool PromptToDeleteLocalFile();

		/// <summary>Opens the stored document file.</summary>
		public abstract void LaunchDocumentFilePath(string relativePath);

		/// <summary>Lets the user pick files; null on cancel.</summary>
		protected abstract string[] SelectFiles(string initialDir, bool multiFileSelect);

		/// <summary>Lets the user pick a folder; empty on cancel.</summary>
		protected abstract string SelectFolder(string initialDir);

		/// <summary>Tells the user that an upload failed.</summary>
		public abstract void ShowUnsuccessfulUploadMessage();

		/// <summary>Shows the document in the Stellent search viewer.</summary>
		protected abstract void LoadStellentViewer(DocumentCV document);

		/// <summary>Shows the document in the Stellent (imaging) viewer.</summary>
		public abstract void LaunchStellentDocument(DocumentCV document);

		/// <summary>Shows the document in the Fortis viewer.</summary>
		protected abstract void LoadFortisViewer(DocumentCV doc);

		/// <summary>Shows the document in Laserfiche.</summary>
		protected abstract void LoadLaserFiche(DocumentCV document);

		/// <summary>The id of the document selected in Laserfiche, -1 when none.</summary>
		protected abstract int GetCurrentLaserficheDocumentID();

		#endregion
	}
}
