using System;

namespace PrivaLia.AppSpec
{
	public class AppObjectCollection<T>
	{
	}
}
