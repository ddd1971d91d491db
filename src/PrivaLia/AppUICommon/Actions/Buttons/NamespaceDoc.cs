namespace PrivaLia.AppUICommon.Actions.Buttons
{
	/// <summary>
	/// Keeps the namespace PrivaLia.AppUICommon.Actions.Buttons in the framework assembly: the client imports it, and none of
	/// the members it uses live in it.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
