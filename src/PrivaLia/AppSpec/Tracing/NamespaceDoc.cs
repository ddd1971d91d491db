namespace PrivaLia.AppSpec.Tracing
{
	/// <summary>
	/// Keeps the namespace PrivaLia.AppSpec.Tracing in the framework assembly: the client imports it, and none of
	/// the members it uses live in it.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
