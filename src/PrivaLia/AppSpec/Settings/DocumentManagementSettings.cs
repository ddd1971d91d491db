using System;
using PrivaLia.Utility;

namespace PrivaLia.AppSpec.Settings
{
	/// <summary>
	/// The document repository the application uses and how uploads are handled.
	/// </summary>
	[Serializable]
	public class DocumentManagementSettings
	{
		/// <summary>Settings without a repository, asking before uploads.</summary>
		public DocumentManagementSettings()
		{
			PromptToUpload = true;
		}

		/// <summary>The repository.</summary>
		public DocumentManagementType DocumentManagementType { get; set; }

		/// <summary>True when the user is asked before a file is uploaded to the repository.</summary>
		public bool PromptToUpload { get; set; }
	}
}
