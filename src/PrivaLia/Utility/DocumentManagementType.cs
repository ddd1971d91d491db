using System;

namespace PrivaLia.Utility
{
	/// <summary>
	/// The document repository the application works with.
	/// </summary>
	public enum DocumentManagementType
	{
		/// <summary>No document repository.</summary>
		None,
		/// <summary>Xerox DocuShare.</summary>
		Docushare,
		/// <summary>Laserfiche.</summary>
		Laserfiche,
		/// <summary>Stellent imaging: documents by id in its viewer.</summary>
		Stellent,
		/// <summary>Fortis: documents by image file in its viewer.</summary>
		Fortis
	}
}
