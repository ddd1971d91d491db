using Syncfusion.Windows.Forms.Tools;
using System;

namespace PrivaLia.AppUIWinForm
{
	public class AppCatalogBinderItem : GroupViewItem
	{
	}
}
