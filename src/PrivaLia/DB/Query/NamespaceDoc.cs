namespace PrivaLia.DB.Query
{
	/// <summary>
	/// Keeps the namespace PrivaLia.DB.Query in the framework assembly: the client imports it, and none of
	/// the members it uses live in it.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
