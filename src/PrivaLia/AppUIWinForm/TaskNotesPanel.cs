using System;

namespace PrivaLia.AppUIWinForm
{
	public class TaskNotesPanel : System.Windows.Forms.UserControl
	{
	}
}
