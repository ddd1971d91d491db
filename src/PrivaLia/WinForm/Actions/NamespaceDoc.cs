namespace PrivaLia.WinForm.Actions
{
	/// <summary>
	/// Keeps the namespace PrivaLia.WinForm.Actions in the framework assembly: the client imports it, and none of
	/// the members it uses live in it.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
