using System;

namespace PrivaLia.AppSpec
{
	public interface IAppObjectCollection
	{
	}
}
