namespace PrivaLia.AppEngine.Modules
{
	/// <summary>
	/// Keeps the namespace PrivaLia.AppEngine.Modules in the framework assembly: the client imports it, and none of
	/// the members it uses live in it.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
