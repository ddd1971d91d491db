using System;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Whether a change of binder or sheet tab commits pending edits.
	/// </summary>
	public enum AutoCommitState
	{
		/// <summary>Tab changes commit pending edits.</summary>
		CommitOnLostFocus,
		/// <summary>A binder is being loaded or unloaded: tab changes do not commit.</summary>
		BinderLoading
	}
}
