// Stand-in for the customer application assembly PrivaLia.Application.dll: the common codes sheet.
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.AppUIWinForm;

namespace PrivaLia.AppClient
{
	/// <summary>
	/// Shows and edits one GNCommon row, and lists every code in a grid.
	/// </summary>
	public class Sheet_Common : Sheet
	{
		public Sheet_Common()
		{
			Name = "Common";
			RecordId = 4;
			Size = new Size(444, 208);
			Controls.Add(new Label { Text = "Code", Left = 12, Top = 16, Width = 80 });
			Controls.Add(new BoundTextBox("GNCommon", "Code") { Left = 100, Top = 12 });
			Controls.Add(new Label { Text = "Description", Left = 12, Top = 46, Width = 80 });
			Controls.Add(new BoundTextBox("GNCommon", "Description") { Left = 100, Top = 42 });
			Controls.Add(new AppGrid { TableName = "GNCommon", Name = "GNCommonGrid", Left = 12, Top = 76, Width = 420, Height = 120 });
		}
	}
}
