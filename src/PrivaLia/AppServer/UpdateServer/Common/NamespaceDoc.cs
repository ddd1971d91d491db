namespace PrivaLia.AppServer.UpdateServer.Common
{
	/// <summary>
	/// Keeps the namespace PrivaLia.AppServer.UpdateServer.Common in the framework assembly: the client imports it, and none of
	/// the members it uses live in it.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
