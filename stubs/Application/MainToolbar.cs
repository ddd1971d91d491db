// Stand-in for the customer application assembly PrivaLia.Application.dll: its toolbar buttons.
using System.Windows.Forms;
using PrivaLia.AppUIWinForm;

namespace PrivaLia
{
	/// <summary>
	/// The application's tool strip set: buttons that run the application's rules expressions of their names.
	/// </summary>
	public class MainToolbar : AppComponents
	{
		public MainToolbar()
		{
			AppComponentsId = 5;
			Add("New Person", "NewPerson");
			Add("Details", "SetDetails");
			Add("Birthday", "Birthday");
			Add("Older", "Older");
			Add("Log Call", "LogCall");
			Add("Report", "ReportPdf");
			Add("Letter", "Letter");
			Add("Word", "WordLetter");
			Add("Sign", "Sign");
		}

		private void Add(string text, string expression)
		{
			ToolStripButtons.Add(new AppToolStripExpressionButton { Text = text, Name = expression, DisplayStyle = ToolStripItemDisplayStyle.Text });
		}
	}
}
