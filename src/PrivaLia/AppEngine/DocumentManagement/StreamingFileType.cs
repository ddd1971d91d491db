using System;

namespace PrivaLia.AppEngine.DocumentManagement
{
	/// <summary>
	/// The kinds of file the server streams to the desktop.
	/// </summary>
	public enum StreamingFileType
	{
		/// <summary>A Word document filled from a template.</summary>
		WordDoc,
	}
}
