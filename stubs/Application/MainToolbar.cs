// Stand-in for the customer application assembly PrivaLia.Application.dll: its toolbar buttons.
using System.Windows.Forms;
using PrivaLia.AppUIWinForm;

namespace PrivaLia
{
	/// <summary>
	/// The application's tool strip set: one button that runs the application's "NewPerson" expression.
	/// </summary>
	public class MainToolbar : AppComponents
	{
		public MainToolbar()
		{
			AppComponentsId = 5;
			ToolStripButtons.Add(new AppToolStripExpressionButton { Text = "New Person", Name = "NewPerson", DisplayStyle = ToolStripItemDisplayStyle.Text });
		}
	}
}
