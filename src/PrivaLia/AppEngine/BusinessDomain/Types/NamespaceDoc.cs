namespace PrivaLia.AppEngine.BusinessDomain.Types
{
	/// <summary>
	/// Keeps the namespace PrivaLia.AppEngine.BusinessDomain.Types in the framework assembly: the client imports it, and none of
	/// the members it uses live in it.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
