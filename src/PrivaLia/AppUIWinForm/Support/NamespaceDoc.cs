namespace PrivaLia.AppUIWinForm.Support
{
	/// <summary>
	/// Keeps the namespace PrivaLia.AppUIWinForm.Support in the framework assembly: the client imports it, and none of
	/// the members it uses live in it.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
