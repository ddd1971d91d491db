using System;

namespace PrivaLia.AppUIWinForm
{
	public enum AutoCommitState
	{
	}
}
