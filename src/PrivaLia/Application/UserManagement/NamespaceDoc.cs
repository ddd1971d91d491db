namespace PrivaLia.Application.UserManagement
{
	/// <summary>
	/// Keeps the namespace PrivaLia.Application.UserManagement in the framework assembly: the client imports it, and none of
	/// the members it uses live in it.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
