namespace PrivaLia.AppEngine.Data
{
	/// <summary>
	/// Keeps the namespace PrivaLia.AppEngine.Data in the framework assembly: the client imports it, and none of
	/// the members it uses live in it.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
