using PrivaLia.AppEngine.DocumentManagement;
using System;

namespace PrivaLia.AppUICommon.Controllers
{
	public class DocumentManagementController : BaseController
	{
		public virtual bool ChangeRepositoryForDocument(DocumentCV document, string tableName, string templateName, string privaLiaDocumentsTableName)
		{
			throw new NotImplementedException();
		}

		protected virtual void WarnUser( string message )
		{
			throw new NotImplementedException();
		}

		protected virtual bool PromptToUploadToRepositoryForAutomation()
		{
			throw new NotImplementedException();
		}

		protected virtual bool PromptToDeleteDocument()
		{
			throw new NotImplementedException();
		}

		protected virtual bool PromptToUploadToRepository()
		{
			throw new NotImplementedException();
		}

		protected virtual bool PromptToDeleteLocalFile()
		{
			throw new NotImplementedException();
		}

		public virtual void LaunchDocumentFilePath(string relativePath)
		{
			throw new NotImplementedException();
		}

		protected virtual string[] SelectFiles(string initialDir, bool multiFileSelect)
		{
			throw new NotImplementedException();
		}

		protected virtual string SelectFolder(string initialDir)
		{
			throw new NotImplementedException();
		}

		public virtual void ShowUnsuccessfulUploadMessage()
		{
			throw new NotImplementedException();
		}

		protected virtual void LoadStellentViewer(DocumentCV document)
		{
			throw new NotImplementedException();
		}

		public virtual void LaunchStellentDocument(DocumentCV document)
		{
			throw new NotImplementedException();
		}

		protected virtual void LoadFortisViewer(DocumentCV doc)
		{
			throw new NotImplementedException();
		}

		protected virtual void LoadLaserFiche(DocumentCV document)
		{
			throw new NotImplementedException();
		}

		protected virtual int GetCurrentLaserficheDocumentID()
		{
			throw new NotImplementedException();
		}
	}
}
