using Syncfusion.Windows.Forms.Tools;
using System;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Catalog item of a binder, as dragged from a group view onto a binder window.
	/// </summary>
	public class AppCatalogBinderItem : GroupViewItem
	{
	}
}
