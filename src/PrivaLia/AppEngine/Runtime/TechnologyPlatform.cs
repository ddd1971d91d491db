using System;

namespace PrivaLia.AppEngine.Runtime
{
	/// <summary>
	/// The user interface technology a controller serves.
	/// </summary>
	public enum TechnologyPlatform
	{
		/// <summary>Windows Forms.</summary>
		WinForm,
	}
}
