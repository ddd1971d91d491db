/*
 * Main-form action that opens a non-modal dialog listing the server task specifications the
 * current user may view. The constructor fills the task list once, and DetermineState hides the
 * action when that list is empty. DoAction keeps one dialog for as long as it is alive and builds
 * a new one after the old one is disposed. Each new dialog starts at the task index last reported
 * through the dialog's change event, so the selection carries over when the dialog is reopened.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using PrivaLia.AppClient.UI;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppEngine.Runtime.API;
using PrivaLia.AppSpec.Settings;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.Utility;
namespace PrivaLia.AppClient.Actions
{
    [ActionId(HasId = true)]
    public class ServerTasksAction : BaseAction
    {
        /// <summary>
        /// Kept between invocations so that an open dialog is brought back instead of a second one
        /// being created.
        /// </summary>
        private ServerTaskDlg dlg;
        private List<TaskInfoSpec> tasks;
        /// <summary>
        /// Index of the task last selected in the dialog. It starts at 0 and is passed to each new
        /// dialog.
        /// </summary>
        private int currentTaskIndex;

        public ServerTasksAction(MainFormController controller)
            : base(controller)
        {
            // Runs only here, so tasks or permissions that change later are not seen by this
            // action instance.
            GetTasks();
        }

        #region Base Overrides

        public override ActionNameCategory NameOfAction
        {
            get
            {
                return ActionNameCategory.ServerTasks;
            }
        }

        public override void DoAction()
        {
            if (tasks.Count == 0)
                return;

            if (dlg == null || dlg.IsDisposed)
            {
                // Detaches from the disposed dialog before replacing it, so the old instance keeps
                // no handler pointing into this action.
                if (dlg != null)
                    dlg.TaskChangedEvent -= OnTaskChanged;

                dlg = new ServerTaskDlg(tasks, currentTaskIndex);
                dlg.TaskChangedEvent += OnTaskChanged;
                dlg.Show(PrivaLiaAppClient.MainForm);
            }
            else
            {
                // Restores a minimized dialog before showing it again.
                dlg.WindowState = FormWindowState.Normal;
                dlg.Show();
            }
        }

        public override void DetermineState()
        {
            // The action is hidden, not just disabled, when the user may view no tasks.
            Visible = tasks.Count > 0;
        }

        #endregion

        #region Event Handlers

        private void OnTaskChanged(object sender, System.EventArgs e)
        {
            // Stored so that a dialog created later opens on the same task.
            currentTaskIndex = dlg.CurrentTaskIndex;
        }

        #endregion

        #region Helper Methods

        private void GetTasks()
        {
            if (tasks == null)
            {
                IAppObjectProvider appObjectProvider = CVEngine.Instance.GetAppObjectProvider();
                var taskSpecs = appObjectProvider.FindAll<TaskInfoSpec>();

                // The list is created even when FindAll returns null, so the Count checks in
                // DoAction and DetermineState never meet null.
                tasks = new List<TaskInfoSpec>();

                if (taskSpecs != null)
                {
                    // Only specifications that the current user can view are kept.
                    for (int i = 0; i < taskSpecs.Length; i++)
                        if (CVEngine.Instance.CurrentUser.CanView(taskSpecs[i]))
                            tasks.Add(taskSpecs[i]);
                }
            }
        }

        #endregion
    }
}
