using System;

namespace PrivaLia.Utility
{
	public interface IStackTraceable
	{
	}
}
