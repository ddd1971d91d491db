using System;

namespace PrivaLia.Utility
{
	/// <summary>
	/// An item of an evaluation stack (e.g. an expression), listed by its ToString in error trails.
	/// </summary>
	public interface IStackTraceable
	{
	}
}
