/*
 * Shows a list of option strings and runs one BaseAction when the user commits a selection. The
 * action receives either a layout state parsed from the chosen text or the chosen index. The same
 * action also supplies the control's name, its visibility and enabled state through
 * DetermineState, and the help text shown on hover or focus.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.Utility;

namespace PrivaLia.AppClient.UI
{
    public class AppClientComboBox : ComboBox, IActionable
    {
        #region Class Scope Variables
        /// <summary>
        /// Designer component container
        /// </summary>
        private Container components = null;
        /// <summary>
        /// action to perform when value changed
        /// </summary>
        private BaseAction action = null;
        /// <summary>
        /// Looked up again on every access rather than stored.
        /// </summary>
        public static string SelfText { get { return Resource.String("AppClientComboBox.SelfText"); } }
        #endregion

        #region Properties
        public BaseAction Action
        {
            get { return action; }
            set { action = value; }
        }
        #endregion

        #region Constructors
        public AppClientComboBox(BaseAction action, StringCollection options, int currentIndex)
            : this(action, options)
        {
            // Runs after the chained constructor has filled Items, so the index points into the
            // loaded options. Setting it in code does not raise SelectionChangeCommitted, so the
            // action is not invoked here.
            SelectedIndex = currentIndex;
        }
        
        public AppClientComboBox(BaseAction action, StringCollection options)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.action = action;
            // The action must be non-null, because its Text becomes the control's Name here.
            this.Name = action.Text;
            // initialize items of the combobox
            InitCombobox(options);

        }
        #endregion

        private void InitCombobox(StringCollection options)
        {
            foreach (string tmp in options)
            {
                Items.Add(tmp);
            }
        }

        //IActionable
        public void Invoke()
        {
            // ChangeLayoutStateAction is the only action given a converted value; every other
            // action gets the zero-based SelectedIndex. A selected item must exist, which holds
            // when this is called from OnSelectionChangeCommitted.
            if (action is ChangeLayoutStateAction)
            {
                action.Invoke(SelectedItem.ToString().GetLayoutState());
            }
            else
            {
                action.Invoke(SelectedIndex);
            }
        }

        public void DetermineState()
        {
            action.DetermineState();
            // The combo is hidden when the action is invisible or lacks permission.
            Visible = action.Visible && action.HasPermission;
            Enabled = action.Enabled;
        }

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            action.UpdateHelp(SelfText);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            action.UpdateHelp(SelfText);
        }
        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            // The action runs before base raises SelectionChangeCommitted, so outside handlers of
            // that event run after it.
            Invoke();
            base.OnSelectionChangeCommitted(e);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
        #endregion
    }
}
