using System;

namespace PrivaLia.Utility
{
	/// <summary>
	/// Marks a form or control that UI test scenarios drive.
	/// </summary>
	public interface IUITestable
	{
	}
}
