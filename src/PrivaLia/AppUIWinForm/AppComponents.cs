using System;

namespace PrivaLia.AppUIWinForm
{
	public class AppComponents
	{
	}
}
