using System;

namespace PrivaLia.AppEngine.DocumentManagement
{
	/// <summary>
	/// A document kept in a Fortis repository.
	/// </summary>
	[Serializable]
	public class DocumentFortis : DocumentCV
	{
		private string docFilePath = string.Empty;

		/// <summary>
		/// The path of the document's image file.
		/// </summary>
		public string DocFilePath
		{
			get { return docFilePath; }
			set { docFilePath = value; }
		}
	}
}
