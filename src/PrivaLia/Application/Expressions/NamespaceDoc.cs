namespace PrivaLia.Application.Expressions
{
	/// <summary>
	/// Keeps the namespace PrivaLia.Application.Expressions in the framework assembly: the client imports it, and none of
	/// the members it uses live in it.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
