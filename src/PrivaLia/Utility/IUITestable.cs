using System;

namespace PrivaLia.Utility
{
	public interface IUITestable
	{
	}
}
