// Stand-in for the customer application assembly PrivaLia.Application.dll: the person sheet.
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.AppUIWinForm;

namespace PrivaLia.AppClient
{
	/// <summary>
	/// Shows and edits one Person row; recommends the Adults search.
	/// </summary>
	public class Sheet_Person : Sheet
	{
		public Sheet_Person()
		{
			Name = "Person";
			RecordId = 3;
			Size = new Size(352, 104);
			RecommendedSearches.Add("Adults");
			AddField("Name", "Person", "Name", 0);
			AddField("Age", "Person", "Age", 1);
			AddField("Notes", "Person", "Notes", 2);
		}

		private void AddField(string label, string table, string field, int row)
		{
			Controls.Add(new Label { Text = label, Left = 12, Top = 16 + row * 30, Width = 80 });
			Controls.Add(new BoundTextBox(table, field) { Left = 100, Top = 12 + row * 30 });
		}
	}
}
