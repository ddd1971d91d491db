/*
 * Client-side document management controller. It supplies the Windows Forms dialogs, message boxes
 * and "don't ask again" prompts that the base controller calls when it needs user input. It also
 * implements the helper interface that captures signatures, opens Word documents and turns reports
 * or RTF fields into PDF files. Those generating methods hand creation and saving to base methods,
 * then pass the resulting path to LaunchReport, which chooses a shell verb or the registered PDF
 * application from the print mode. The prompt methods read and write base flags, so once the user
 * picks "don't ask again", later calls return the stored answer without showing a dialog.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using PrivaLia.AppClient.Instrumentation;
using PrivaLia.AppClient.UI;
using PrivaLia.AppClient.UI.DocumentManagement;
using PrivaLia.AppEngine.DocumentManagement;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec;
using PrivaLia.Application;
using PrivaLia.Application.Reports;
using PrivaLia.AppSpec.Settings;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.Config;
using PrivaLia.DB.Core;
using PrivaLia.DB.TableStructure;
using PrivaLia.EventArguments;
using PrivaLia.Utility;
using PrivaLia.Utility.Instrumentation;
using PrivaLia.WinFormCore;
using eSign;
using OTCLIENTSEARCHLib;
using Stellent.IBPM.Interop.Common;

namespace PrivaLia.AppClient.Controllers
{
    #region Classes

    public class AppClientDocumentManagementController : DocumentManagementController, ICVDocumentManagementHelper
    {
        #region Methods

        public override void ShowUnsuccessfulUploadMessage()
        {
            MessageBoxCV.Show( Resource.String( "UnsuccessfulUploadMessage" ) );
        }

        /// <summary>
        /// Returns null in three cases: the user cancels the prompt, the pad reports no signature,
        /// or an exception occurs (it is logged). Otherwise it returns the captured JPEG image and,
        /// on request, saves a copy.
        /// </summary>
        System.Drawing.Image ICVDocumentManagementHelper.GetSignature(int width, int height, bool saveImage, string imageName, bool showMessageBox, string prompt)
        {
            try 
            {
                bool promptForSignature = true;
                // With showMessageBox false, capture starts straight away without the OK/Cancel
                // prompt.
                if (showMessageBox)
                {
                    DialogResult dlgResult = MessageBox.Show(prompt, "Capture Signatures", MessageBoxButtons.OKCancel);
                    promptForSignature = (dlgResult == DialogResult.OK);
                }

                if (!promptForSignature)
                    return null;

                eSignControlClass eSignControl = new eSignControlClass();
                eSignControl.StartSign();

                if (eSignControl.IsSigned() == 1)
                {
                    // A width or height of 0 means the default, so 0 x 0 gives a 300 x 150 image.
                    if (width == 0)
                        width = 300;
                    if (height == 0)
                        height = 150;

                    //Create and instance of the returned image and pass that back to the caller.
                    Array imageBytes = (Array)eSignControl.GetImageBytes(width, height, FILETYPE.JPG, 100);
                    // The stream is left open, as Image.FromStream needs it for the life of the
                    // returned image.
                    System.IO.MemoryStream MStream = new MemoryStream((byte[])imageBytes);
                    System.Drawing.Image capturedImage = System.Drawing.Image.FromStream(MStream);

                    // Nothing is saved when imageName is null or empty, even if saveImage is true.
                    if (saveImage)
                        if (!string.IsNullOrEmpty(imageName))
                        {
                            // The name is cleaned before ".jpg" is added, and the result becomes
                            // the file name passed to the data provider.
                            imageName = PrivaLia.Utility.StringUtil.RemoveNonAlphaNumeric(imageName);
                            SerializableFile serialFile = new SerializableFile();

                            serialFile.FileName = string.Format("{0}.jpg", imageName);
                            serialFile.LoadImage(capturedImage, ImageFormat.Jpeg);
                            CVDataProvider.SaveFile(serialFile);
                        }

                    return capturedImage;
                }
            }
            catch (Exception ex)
            {
                AppClientInstrumentor.AppClientMessages.Error(ex);
            }

            return null;

        }

        public override bool ChangeRepositoryForDocument(DocumentCV document, string tableName, string templateName, string privaLiaDocumentsTableName)
        {
            // The wait cursor covers the base move and the failure message; on failure the method
            // returns false after the user dismisses the message.
            using (new WaitCursorCV())
            {
                if (!base.ChangeRepositoryForDocument(document, tableName, templateName, privaLiaDocumentsTableName))
                {
                    MessageBox.Show(string.Format("The document at {0} could not be moved to the repository.", document.Path), "Move Document", MessageBoxButtons.OK);
                    return false;
                }
            }
            return true;

        }

        void ICVDocumentManagementHelper.StreamFile(DataViewContext dataViewContext, StreamingFileType fileType, string fileName, string tableName, string where)
        {
            // Only Word documents are handled; every other file type returns without doing
            // anything.
            switch (fileType)
            {
                case StreamingFileType.WordDoc:
                    {   
                        // The graph is built from the view's table sync order and its
                        // show-all-primary-records flag, so the Word document is filled from the
                        // same table set as the view.
                        TableGraph graph = new TableGraph(dataViewContext.TableSynchOrder, null, dataViewContext.ShowAllPrimaryRecords);
                        SerializableFile serialFile = CVDataProvider.GetWordDoc(fileName, graph, tableName, where);
                        // The file opens with the application that the shell associates with it,
                        // and only if the provider returned a file that exists on disk.
                        if (serialFile != null)
                            if (File.Exists(serialFile.FullPath))
                            {
                                Process ps = new Process { StartInfo = { FileName = serialFile.FullPath } };
                                ps.Start();
                            }
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The base method creates the PDF, and this override then prints it. A named printer uses
        /// the PrintTo path and an empty name uses the default Print verb. On failure the error is
        /// logged and the empty result is returned, with nothing printed.
        /// </summary>
        string ICVDocumentManagementHelper.PrintRTFAsText(DataViewContext dataViewContext, string fileName, string rtfTableName, string rtfFieldName, string printerName)
        {
            string pdfFileName = base.PrintRTFAsText(dataViewContext, fileName, rtfTableName, rtfFieldName);
            if (string.IsNullOrEmpty(pdfFileName))
                AppClientInstrumentor.AppClientMessages.Error(Resource.String("GenerateReport.Failed", fileName));

            if (!string.IsNullOrEmpty(pdfFileName))
            {
                if (!string.IsNullOrEmpty(printerName))
                    LaunchReport(pdfFileName, printerName, ReportPrintMode.PrintTo);
                else
                    LaunchReport(pdfFileName, string.Empty, ReportPrintMode.Print);
            }
            
            return pdfFileName;
        }

        /// <summary>
        /// Returns the stored document path but launches the separate Word report path from the out
        /// parameter. Because the printer name is always empty, the mode alone decides what
        /// LaunchReport does.
        /// </summary>
        string ICVDocumentManagementHelper.GeneratePDFFromRTF(DataViewContext dataViewContext, string reportName, string rtfTableName, string rtfFieldName, ReportPrintMode mode, string cvDocsTableName, string cvDocsFieldName, string expression, string siloTableName)
        {
            string printerName = string.Empty;

            string wordReportPath;
            string documentFilePath = GeneratePDFFromRTF(dataViewContext, reportName, rtfTableName, rtfFieldName, cvDocsTableName, cvDocsFieldName, expression, siloTableName, out wordReportPath);
            if (string.IsNullOrEmpty(documentFilePath))
                AppClientInstrumentor.AppClientMessages.Error(Resource.String("GenerateReport.Failed", reportName));

            if (StringEval.HasValue(wordReportPath))
                LaunchReport(wordReportPath, printerName, mode);

            return documentFilePath;
        }

        protected override void WarnUser( string message )
        {
            MessageBoxCV.Show( message, MessageBoxIcon.Error, MessageBoxButtons.OK );
        }

        protected override bool PromptToUploadToRepositoryForAutomation()
        {
            // When the setting is off, no dialog appears and the last stored answer is returned.
            if (DocumentManagementSettings.PromptToUpload)
            {
                NagMessageBox nagMsg = new NagMessageBox { CaptionText = "Upload File to Repository", PromptText = "Do you want to upload this file to the Document Management Repository?"};
                DialogResult result = nagMsg.ShowDialog(PrivaLiaAppClient.MainForm);

                // Ticking "don't ask again" turns the prompt off for later calls; the answer given
                // now is stored and reused.
                DocumentManagementSettings.PromptToUpload = !nagMsg.DontAskAgain;
                UploadToRepositoryForAutomation = (result == DialogResult.Yes);
            }
            return UploadToRepositoryForAutomation;
        }

        protected override bool PromptToDeleteDocument()
        {
            // Starts as true, so with prompting turned off the document record is cleared without
            // asking.
            bool deleteDoc = true;

            if (PromptToDeleteDocuments)
            {
                NagMessageBox nagMsg = new NagMessageBox { CaptionText = "Clear the Document", PromptText = "Are you sure you want to clear the document? This won't delete the actual document, just the record of it." };
                DialogResult result = nagMsg.ShowDialog(PrivaLiaAppClient.MainForm);

                // Answering No keeps the prompt on even if "don't ask again" was ticked, so that
                // option only takes effect together with a non-No answer.
                if (result == DialogResult.No)
                {
                    deleteDoc = false;
                    PromptToDeleteDocuments = true;
                }
                else
                {
                    deleteDoc = true;
                    PromptToDeleteDocuments = !nagMsg.DontAskAgain;
                }
            }
            return deleteDoc;
        }

        string ICVDocumentManagementHelper.GeneratePDFFromReport(DataViewContext dataViewContext, string reportName, ReportPrintMode mode, string cvDocsTableName, string cvDocsFieldName, string expression, string siloTableName)
        {
            string reportFileExtension;
            // The report runs before anything else; a null file or a file without data skips
            // saving and launching, logs the error and returns an empty string.
            var serialFile = CVReportsManager.RunReport(reportName, out reportFileExtension);

            if (serialFile != null && serialFile.ContainsData)
            {
                string expressionResult = string.Empty;
                // The optional expression is evaluated against the view, and its string result is
                // passed to SavePDF; without an expression an empty string is passed.
                if (!string.IsNullOrEmpty(expression))
                {
                    ExpressionInstance expInst = base.FireExpression(dataViewContext, expression, PrivaLia.Application.Expressions.ExpressionManager.ExpressionCategory.DocumentManagement);
                    expressionResult = expInst.ResultAsString;
                }

                string reportFilePath;
                string documentFilePath = base.SavePDF(dataViewContext, reportName, serialFile, expressionResult, cvDocsTableName, cvDocsFieldName, siloTableName, out reportFilePath);

                // LaunchReport receives the report path from the out parameter, while the caller
                // receives the saved document path.
                if (StringEval.HasValue(reportFilePath))
                    LaunchReport(reportFilePath, string.Empty, mode);

                return documentFilePath;
            }

            AppClientInstrumentor.AppClientMessages.Error(Resource.String("GenerateReport.Failed", reportName));
            return string.Empty;
        }

        protected override bool PromptToUploadToRepository()
        {
            // Same pattern as the automation prompt, but it works on the auto-upload flags instead
            // of the document management setting.
            if (PromptAutoUploadToRepository)
            {
                NagMessageBox nagMsg = new NagMessageBox { CaptionText = "Upload File to Repository", PromptText = "Do you want to upload this file to the default Document Management Repository?" };
                DialogResult result = nagMsg.ShowDialog(PrivaLiaAppClient.MainForm);

                PromptAutoUploadToRepository = !nagMsg.DontAskAgain;
                AutoUploadToRepository = (result == DialogResult.Yes);
            }
            return AutoUploadToRepository;
        }

        protected override bool PromptToDeleteLocalFile()
        {
            // When prompting is off, the stored AutoDeleteLocalCopies answer decides without
            // showing a dialog.
            if (PromptAutoDeleteLocalCopies)
            {
                NagMessageBox nagMsg = new NagMessageBox { CaptionText = "Delete Local File", PromptText = "Do you want to remove the local copies of the files?" };
                DialogResult result = nagMsg.ShowDialog(PrivaLiaAppClient.MainForm);

                PromptAutoDeleteLocalCopies = !nagMsg.DontAskAgain;
                AutoDeleteLocalCopies = (result == DialogResult.Yes);
            }

            return AutoDeleteLocalCopies;
        }

        public string GetFilePath(string relativePath)
        {
            return CVDataProvider.GetFilePath(relativePath);
        }

        public override void LaunchDocumentFilePath(string relativePath)
        {
            using (new WaitCursorCV())
            {
                // The relative path is resolved through the data provider, and the file opens with
                // its shell association only when the resolved path is non-empty and exists.
                string filePath = GetFilePath(relativePath);

                if (!string.IsNullOrEmpty(filePath))
                    if (File.Exists(filePath))
                        Process.Start(filePath);
            }
        }

        protected override string[] SelectFiles(string initialDir, bool multiFileSelect)
        {
            // The filter joins four resource strings with "|"; each one must therefore form valid
            // filter segments for the combined string to be accepted by the dialog.
            OpenFileDialog AttachDlg = new OpenFileDialog
            {
                Title = Resource.String("SelectDocumentDialog.Title"),
                InitialDirectory = initialDir,
                Filter = string.Format("{0}|{1}|{2}|{3}",
                    Resource.String( "SelectDocumentDialogFilter.AllFiles" ),
                    Resource.String( "SelectDocumentDialogFilter.Images" ),
                    Resource.String( "SelectDocumentDialogFilter.Word" ),
                    Resource.String( "SelectDocumentDialogFilter.Adobe" )),
                FilterIndex = 0,
                Multiselect = multiFileSelect
            };

            // Cancel gives null, unlike SelectFolder, which gives an empty string.
            if (AttachDlg.ShowDialog() != DialogResult.OK)
                return null;

            return AttachDlg.FileNames ;
        }

        protected override string SelectFolder(string initialDir)
        {
            FolderBrowserDialog destPathDlg = new FolderBrowserDialog
            {
                Description = Resource.String("SelectDestinationDialog.Title"),
                SelectedPath = initialDir,
                RootFolder = Environment.SpecialFolder.MyComputer
            };
            if (destPathDlg.ShowDialog() != DialogResult.OK)
                return string.Empty;

            return destPathDlg.SelectedPath;
        }
        /// <summary>
        /// Converts a print mode into a process start. The file is opened with a shell verb, passed
        /// to the registered PDF application, or left alone. The process starts only when
        /// displayReport has been set.
        /// </summary>
        static private void LaunchReport(string reportPath, string printerName, ReportPrintMode mode)
        {
            Process ps = new Process();
            bool displayReport = false;

            switch (mode)
            {
                case ReportPrintMode.Print:
                    ps.StartInfo.FileName = reportPath;
                    ps.StartInfo.Verb = "Print";
                    displayReport = true;
                    break;

                // With printer "P1", driver "D" and port "LPT1", the arguments become "P1" "D"
                // "LPT1", each quoted for the Printto verb. If the printer lookup fails, the
                // default Print verb is used.
                case ReportPrintMode.PrintTo:
                    ps.StartInfo.FileName = reportPath;
                    string driverName, port;
                    if (WMIUtil.GetPrinterSettings(printerName, out driverName, out port))
                    {
                        ps.StartInfo.Verb = "Printto";
                        ps.StartInfo.Arguments = string.Format("\"{0}\" \"{1}\" \"{2}\"", printerName, driverName, port);
                    }
                    else
                        ps.StartInfo.Verb = "Print";

                    displayReport = true;
                    break;

                case ReportPrintMode.G2PViaAdobe:
                    // The application registered for the ".pdf" extension is started with "/p" and
                    // the quoted report path. If no application is registered, nothing is started.
                    string appPath = RegistryUtil.GetApplicationPath(".pdf");
                    if (StringEval.HasValue(appPath))
                    {
                        ps.StartInfo.FileName = appPath;
                        ps.StartInfo.Arguments = string.Format("/p \"{0}\"", reportPath); 
                        displayReport = true;
                    }
                    break;

                case ReportPrintMode.SaveOnly:
                    //don't do anything just save the report
                    break;

                // Any other mode opens the file with its default shell action.
                default:
                    ps.StartInfo.FileName = reportPath;
                    displayReport = true;
                    break;
            }

            if (displayReport)
                ps.Start();
        }

        protected override void LoadStellentViewer(DocumentCV document)
        {
            try
            {
                // The cast requires the document to be of the matching repository type; any
                // exception, including a failed cast, is shown in a message box titled "Viewer
                // Error".
                string query = ((DocumentStellent)document).DefinedSearch;

                ClientSearchClass searchClass = new ClientSearchClass { QueryName = query };
                // The search query is given the document ID as its RECID prompt, so the defined
                // search finds this one document.
                searchClass.AddPrompt("RECID", document.ID);
                searchClass.Execute(true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Viewer Error");
            }
        }

        public override void LaunchStellentDocument(DocumentCV document)
        {
            // A null document is ignored. A user token is fetched both for the document info and
            // for the viewer's initialisation.
            if (document != null)
            {
                string docID = document.ID;

                DocInfoClass docInfoClass = new DocInfoClass {UserToken = GetUserToken()};

                DocumentIDClass docObject = new DocumentIDClass {UniqueID = docID};

                docInfoClass.DocumentID = docObject;

                StellentViewer viewer = new StellentViewer();
                viewer.InitializeViewer(GetUserToken(), docInfoClass);
                // Modal, so the call returns only after the viewer is closed.
                viewer.ShowDialog();
            }
        }

        protected override void LoadFortisViewer(DocumentCV doc)
        {
            var fortisViewer = new FortisViewer();
            // A direct cast; a document of another type throws here, and this method does not
            // catch it.
            var fortisDocument = (DocumentFortis)doc;
            
            fortisViewer.MagView.DataPath = fortisDocument.DocFilePath;
            fortisViewer.ShowDialog();
        }

        protected override void LoadLaserFiche(DocumentCV document)
        {
            LaserficheSettings settings = RuntimeSettings.DocumentManagementSettings as LaserficheSettings;
            // Stops with a logged error when the runtime settings are not of the type this
            // repository needs.
            if (settings == null)
            {
                AppClientInstrumentor.AppClientMessages.Error("Unable to create Laserfiche document management settings.");
                return ;
            }

            try
            {
                LFIMAGEENABLE80Lib.ImageEnable imageEnable = new LFIMAGEENABLE80Lib.ImageEnableClass();

                // Loads the repository client only when it is not already open, so an existing
                // session is reused.
                if (!imageEnable.IsLaserFicheOpen())
                    imageEnable.LoadLaserFiche(true);

                // With Windows authentication, an empty user name and password are sent; otherwise
                // the stored password is decrypted first.
                string userName = (settings.UseWindowsAuthentication ? string.Empty : settings.UserName);
                string password = (settings.UseWindowsAuthentication ? string.Empty : CryptoUtil.DecryptTripleDESUTF8Bytes(settings.Password));
                
                imageEnable.Login(settings.DatabaseName, settings.ServerName, userName, password, 2);

                // The braces are added through format arguments, so document ID 42 gives the
                // search "{LF:Id=42}".
                imageEnable.Search(string.Format("{0}LF:Id={1}{2}", "{", document.ID, "}"), 1);
            }
            catch (Exception ex)
            {
                AppClientInstrumentor.AppClientMessages.Error(ex);
            }
        }

        /// <summary>
        /// Returns -1 when the client is not open or when any call throws (the exception is
        /// logged). Otherwise it returns the ID of the item selected in the client.
        /// </summary>
        protected override int GetCurrentLaserficheDocumentID()
        {
            try
            {
                LFIMAGEENABLE80Lib.ImageEnable imageEnable = new LFIMAGEENABLE80Lib.ImageEnableClass();
                if (imageEnable.IsLaserFicheOpen())
                    return imageEnable.GetSelectedItemID(1, 1);
            }
            catch (Exception ex)
            {
                AppClientInstrumentor.AppClientMessages.Error(ex);
            }

            return -1;
        }

        #endregion
    }

    #endregion
}
