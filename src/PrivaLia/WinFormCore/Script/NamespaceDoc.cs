namespace PrivaLia.WinFormCore.Script
{
	/// <summary>
	/// Keeps the namespace PrivaLia.WinFormCore.Script in the framework assembly: the client imports it, and none of
	/// the members it uses live in it.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
