namespace PrivaLia.WinFormCore.ProxyClient
{
	/// <summary>
	/// Keeps the namespace PrivaLia.WinFormCore.ProxyClient in the framework assembly: the client imports it, and none of
	/// the members it uses live in it.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
