/*
 * Options action for the main form: it shows the user preference dialog modally and disposes of it
 * once the dialog closes.
 */
using PrivaLia.AppClient.UI;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppClient.Actions
{
    public class ToolsOptionsAction : OptionsAction
    {
        #region Constructors

        public ToolsOptionsAction( MainFormController controller )
            : base( controller )
        {
        }

        #endregion

        public override void DoAction()
        {
            UserPrefDialog Prefrence = new UserPrefDialog();
            // ShowDialog blocks until the user closes the dialog, so Dispose runs only after that.
            Prefrence.ShowDialog();
            Prefrence.Dispose();
        }
    }
}
