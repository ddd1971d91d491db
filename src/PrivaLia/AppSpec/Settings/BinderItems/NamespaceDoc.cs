namespace PrivaLia.AppSpec.Settings.BinderItems
{
	/// <summary>
	/// Keeps the namespace PrivaLia.AppSpec.Settings.BinderItems in the framework assembly: the client imports it, and none of
	/// the members it uses live in it.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
