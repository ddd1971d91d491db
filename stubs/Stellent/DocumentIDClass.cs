// Stand-in for Stellent.IBPM.Interop.Common.DocumentIDClass, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Stellent.IBPM.Interop.Common
{
	/// <summary>
	/// Identifies a document in the imaging repository.
	/// </summary>
	public class DocumentIDClass
	{
		/// <summary>
		/// The document's unique id in the repository.
		/// </summary>
		public string UniqueID { get; set; }
	}
}
