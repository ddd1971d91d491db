using System;

namespace PrivaLia.AppEngine.DocumentManagement
{
	/// <summary>
	/// A document kept for a record: its id in the repository and its path.
	/// </summary>
	[Serializable]
	public class DocumentCV
	{
		private string id = string.Empty;
		private string path = string.Empty;

		/// <summary>
		/// The document's id in the repository.
		/// </summary>
		public string ID
		{
			get { return id; }
			set { id = value; }
		}

		/// <summary>
		/// Where the document is kept.
		/// </summary>
		public string Path
		{
			get { return path; }
			set { path = value; }
		}
	}
}
