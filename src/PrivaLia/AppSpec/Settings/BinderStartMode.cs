using System;

namespace PrivaLia.AppSpec.Settings
{
	/// <summary>
	/// Which sheet a binder opens on.
	/// </summary>
	public enum BinderStartMode
	{
		/// <summary>The sheet that was active when the binder was last closed.</summary>
		LastActiveSheet,
		/// <summary>The binder's suggested sheet.</summary>
		DefaultSheet
	}
}
