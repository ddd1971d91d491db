namespace PrivaLia.Application.SearchManagement
{
	/// <summary>
	/// Keeps the namespace PrivaLia.Application.SearchManagement in the framework assembly: the client imports it, and none of
	/// the members it uses live in it.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
