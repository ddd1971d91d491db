// Stand-in for Syncfusion.GridConverter.GridPDFConverter, a third-party type that can't be had here. The client only imports the namespace Syncfusion.GridConverter and calls nothing in it, so the type has no members.
using System;

namespace Syncfusion.GridConverter
{
	/// <summary>
	/// Grid to PDF converter; nothing in the client uses it.
	/// </summary>
	public class GridPDFConverter
	{
	}
}
