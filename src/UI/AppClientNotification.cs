/*
 * Extends Notification with a checkbox bound to an action, placed in a new bottom row of the base
 * table layout. The action-taking constructor turns on pausing of auto-close while the mouse is
 * over the window, builds the checkbox, grows the window to fit it, then subscribes to
 * BeforeSplash. Each time BeforeSplash is raised, the checkbox refreshes its state. The
 * parameterless constructor adds no checkbox.
 */
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using System.ComponentModel;
using System.Drawing;

using PrivaLia.WinForm;
using PrivaLia.WinFormCore;
using PrivaLia.Utility.Exceptions;
using PrivaLia.Utility;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.WinForm.Actions;
using PrivaLia.DB;
using PrivaLia.DB.Schema;
using PrivaLia.DB.Schema.DB;
using PrivaLia.DB.Transaction;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions.Filters;
using PrivaLia.AppUICommon.Actions.Menu;
using PrivaLia.AppUICommon.Actions.Buttons;
using PrivaLia.AppUICommon.Actions.Basic;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppEngine.Modules;
using PrivaLia.AppSpecification;
using PrivaLia.AppSpecification.DB;
using PrivaLia.AppUIWinForm.Support;
using PrivaLia.Localization;
using PrivaLia.Localization.DB;

namespace PrivaLia.AppClient.UI
{
    public class AppClientNotification : Notification
    {
        private AppClientCheckBox toggleDisplayCheck;

        public AppClientNotification()
        {
        }

        public AppClientNotification(BaseAction toggleDisplayAction)
            : this()
        {
            SuspendAutoCloseWhenMouseOver = true;

            InitializeCheckbox(toggleDisplayAction);

            BeforeSplash += OnBeforeSplash;
        }

        /// <summary>
        /// This checkbox is needed to display the toggle for login
        /// </summary>
        private void InitializeCheckbox(BaseAction toggleDisplayAction)
        {
            toggleDisplayCheck = new AppClientCheckBox(toggleDisplayAction);
            toggleDisplayCheck.AutoSize = true;
            toggleDisplayCheck.Dock = DockStyle.Bottom;
            toggleDisplayCheck.Location = new System.Drawing.Point(0, 0);
            toggleDisplayCheck.TabIndex = 0;
            toggleDisplayCheck.UseVisualStyleBackColor = true;
            toggleDisplayCheck.Visible = true;

            // The checkbox goes in column 0, row 2, and spans two columns so it stretches across
            // the layout.
            tableLayout.Controls.Add(toggleDisplayCheck, 0, 2);
            tableLayout.SetColumnSpan(toggleDisplayCheck, 2);

            // The window only widens when the checkbox is at least as wide: a preferred width of
            // 300 against a width of 250 gives 308, leaving 8 pixels spare, while a 400-wide
            // window stays as it is.
            if (Width <= (toggleDisplayCheck.PreferredSize.Width ) )
            {
                Width = (toggleDisplayCheck.PreferredSize.Width + 8);
            }

            // Height always grows by the checkbox's preferred height plus 5 to make room for the
            // added row.
            Height = Height + (toggleDisplayCheck.PreferredSize.Height + 5);
        }

        private void OnBeforeSplash(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The field is null when the parameterless constructor was used, since only the
            // action-taking constructor creates the checkbox.
            if (toggleDisplayCheck != null)
            {
                toggleDisplayCheck.DetermineState();
            }
        }
    }
}
