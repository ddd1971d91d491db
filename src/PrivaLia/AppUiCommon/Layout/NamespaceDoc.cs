namespace PrivaLia.AppUiCommon.Layout
{
	/// <summary>
	/// Keeps the namespace PrivaLia.AppUiCommon.Layout in the framework assembly: the client imports it, and none of
	/// the members it uses live in it.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
