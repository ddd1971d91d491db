namespace PrivaLia.Utility.Exceptions
{
	/// <summary>
	/// Keeps the namespace PrivaLia.Utility.Exceptions in the framework assembly: the client imports it, and none of
	/// the members it uses live in it.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
