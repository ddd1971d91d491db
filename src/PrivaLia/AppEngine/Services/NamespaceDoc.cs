namespace PrivaLia.AppEngine.Services
{
	/// <summary>
	/// Keeps the namespace PrivaLia.AppEngine.Services in the framework assembly: the client imports it, and none of
	/// the members it uses live in it.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
