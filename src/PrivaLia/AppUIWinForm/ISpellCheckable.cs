using System;

namespace PrivaLia.AppUIWinForm
{
	public interface ISpellCheckable
	{
	}
}
