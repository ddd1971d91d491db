// Stand-in for Stellent.IBPM.Interop.Common.DocInfoClass, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Stellent.IBPM.Interop.Common
{
	/// <summary>
	/// What a viewer needs to open a document: the user's session token and the document's id.
	/// </summary>
	public class DocInfoClass
	{
		/// <summary>
		/// The session the document is opened in.
		/// </summary>
		public UserToken UserToken { get; set; }

		/// <summary>
		/// The document to open.
		/// </summary>
		public DocumentIDClass DocumentID { get; set; }
	}
}
