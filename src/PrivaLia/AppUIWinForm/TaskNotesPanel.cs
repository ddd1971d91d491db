using System;
using System.Windows.Forms;
using PrivaLia.AppEngine.Accounts;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Docked panel of the user's recent tasks: the one chosen becomes the task the user works under.
	/// </summary>
	public class TaskNotesPanel : UserControl
	{
		private readonly RecentTaskNumbers recentTaskNumbers;
		private readonly ComboBox taskBox;

		/// <summary>
		/// Creates the panel over the user's recent tasks.
		/// </summary>
		public TaskNotesPanel(RecentTaskNumbers recentTaskNumbers)
		{
			if (recentTaskNumbers == null)
			{
				throw new ArgumentNullException("recentTaskNumbers");
			}
			this.recentTaskNumbers = recentTaskNumbers;
			taskBox = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
			Controls.Add(taskBox);
			taskBox.DropDown += (sender, e) => FillTasks();
			taskBox.SelectionChangeCommitted += OnTaskSelected;
			FillTasks();
		}

		private void FillTasks()
		{
			object selected = taskBox.SelectedItem;
			taskBox.Items.Clear();
			foreach (string taskNumber in recentTaskNumbers.TaskNumbers)
			{
				taskBox.Items.Add(taskNumber);
			}
			if (selected != null && taskBox.Items.Contains(selected))
			{
				taskBox.SelectedItem = selected;
			}
		}

		private void OnTaskSelected(object sender, System.EventArgs e)
		{
			// The chosen task becomes the one the user's changes are recorded under.
			recentTaskNumbers.CurrentTaskID = (string)taskBox.SelectedItem;
		}
	}
}
