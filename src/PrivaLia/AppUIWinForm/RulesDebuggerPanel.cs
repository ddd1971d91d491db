using System;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.AppUIWinForm.Navigation;
using PrivaLia.DB.Core;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Modal rules debugger window: the debugger view on the left, the rule's data context on the right.
	/// </summary>
	public class RulesDebuggerPanel : Form
	{
		private readonly SplitContainer split;
		private DataContextPanel contextPanel;

		/// <summary>
		/// Creates the empty debugger window.
		/// </summary>
		public RulesDebuggerPanel()
		{
			Text = "Rules Debugger";
			StartPosition = FormStartPosition.Manual;
			ShowInTaskbar = false;
			MinimizeBox = false;
			Size = new Size(800, 500);
			split = new SplitContainer { Dock = DockStyle.Fill, SplitterDistance = 380 };
			Controls.Add(split);
		}

		/// <summary>
		/// Closes the debugger, letting the rule evaluation go on.
		/// </summary>
		public void OnCloseClick(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Puts the data context panel on the right.
		/// </summary>
		public void AddContextPanel(DataContextPanel dataContextPanel)
		{
			contextPanel = dataContextPanel;
			dataContextPanel.Dock = DockStyle.Fill;
			split.Panel2.Controls.Add(dataContextPanel);
		}

		/// <summary>
		/// Puts the debugger view on the left.
		/// </summary>
		public void AddDebuggerPanel(RuleDebuggerForm debuggerForm)
		{
			debuggerForm.Dock = DockStyle.Fill;
			split.Panel1.Controls.Add(debuggerForm);
		}

		/// <summary>
		/// Shows the rule's data context on the right.
		/// </summary>
		public void SetDataViewContext(DataViewContext dataViewContext)
		{
			if (contextPanel != null)
			{
				contextPanel.SetDataViewContext(dataViewContext, null);
			}
		}
	}
}
