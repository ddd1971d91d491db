using System;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Marks a text control whose text the spell checker may check.
	/// </summary>
	public interface ISpellCheckable
	{
	}
}
