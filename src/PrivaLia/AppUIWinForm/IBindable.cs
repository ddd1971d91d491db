using System;

namespace PrivaLia.AppUIWinForm
{
	public interface IBindable
	{
	}
}
