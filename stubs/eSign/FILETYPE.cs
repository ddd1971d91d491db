// Stand-in for eSign.FILETYPE, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace eSign
{
	/// <summary>
	/// Image formats the signature pad encodes its capture in.
	/// </summary>
	public enum FILETYPE
	{
		/// <summary>JPEG.</summary>
		JPG
	}
}
