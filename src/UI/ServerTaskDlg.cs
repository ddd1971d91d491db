using System;
using System.Collections.Generic;
using System.Windows.Forms;

using PrivaLia.AppSpec.Settings;

namespace PrivaLia.AppClient.UI
{
	/// <summary>
	/// Modeless dialog over the server's task list: the tasks on the left, the selected task's details on the right.
	/// </summary>
	public class ServerTaskDlg : Form
	{
		private readonly List<TaskInfoSpec> tasks;
		private readonly ListBox taskList;
		private readonly PropertyGrid taskDetails;

		/// <summary>
		/// Raised when the user selects another task.
		/// </summary>
		public event EventHandler TaskChangedEvent;

		/// <summary>
		/// Creates the dialog over the given tasks and selects the one at currentTaskIndex.
		/// </summary>
		public ServerTaskDlg(List<TaskInfoSpec> tasks, int currentTaskIndex)
		{
			this.tasks = tasks;

			Text = "Server Tasks";
			Width = 640;
			Height = 420;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;

			taskDetails = new PropertyGrid { Dock = DockStyle.Fill, HelpVisible = false, ToolbarVisible = false };
			taskList = new ListBox { Dock = DockStyle.Left, Width = 220, IntegralHeight = false };
			foreach (TaskInfoSpec task in tasks)
			{
				taskList.Items.Add(task);
			}
			Controls.Add(taskDetails);
			Controls.Add(taskList);

			taskList.SelectedIndexChanged += OnSelectedTaskChanged;
			if (currentTaskIndex >= 0 && currentTaskIndex < tasks.Count)
			{
				taskList.SelectedIndex = currentTaskIndex;
			}
		}

		/// <summary>
		/// Index of the task shown.
		/// </summary>
		public int CurrentTaskIndex
		{
			get { return taskList.SelectedIndex; }
		}

		private void OnSelectedTaskChanged(object sender, EventArgs e)
		{
			taskDetails.SelectedObject = CurrentTaskIndex >= 0 ? tasks[CurrentTaskIndex] : null;
			if (TaskChangedEvent != null)
			{
				TaskChangedEvent(this, EventArgs.Empty);
			}
		}
	}
}
