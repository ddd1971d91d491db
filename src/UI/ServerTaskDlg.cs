using System;
using System.Windows.Forms;

namespace PrivaLia.AppClient.UI
{
	public class ServerTaskDlg : Form
	{
	}
}
