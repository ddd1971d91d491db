using System;

namespace PrivaLia.AppEngine.DocumentManagement
{
	/// <summary>
	/// A document kept in a Stellent repository.
	/// </summary>
	[Serializable]
	public class DocumentStellent : DocumentCV
	{
		private string definedSearch = string.Empty;

		/// <summary>
		/// The Stellent search that finds the document by its id.
		/// </summary>
		public string DefinedSearch
		{
			get { return definedSearch; }
			set { definedSearch = value; }
		}
	}
}
