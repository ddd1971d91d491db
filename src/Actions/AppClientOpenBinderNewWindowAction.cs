using System.Windows.Forms;
using PrivaLia.AppClient.Controllers;
using PrivaLia.AppUICommon.Actions.BinderActions;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.Utility;

namespace PrivaLia.AppClient.Actions
{
    /// <summary>
    /// Opens Binder in a New Window
    /// </summary>
    public class AppClientOpenBinderNewWindowAction : OpenBinderNewWindowAction
    {
        public AppClientBinderController Controller
        {
            get { return base.Controller as AppClientBinderController; }
        }

        public AppClientOpenBinderNewWindowAction(AppClientBinderController controller) : base(controller)
        {
        }

        public override void DoAction()
        {
            // A layout restore sets Keys for this call only; otherwise the keys held now decide.
            Keys keys = Controller.Keys != Keys.None ? Controller.Keys : Control.ModifierKeys;
            Controller.Keys = Keys.None;
            // This is an exact match, so Control alone opens a new window. Control together with
            // Shift fails this test and reaches the maximized branch.
            if (keys == Keys.Control)
            {
                Controller.LoadCurrentBinder(BinderManagementStatus.NewWindow);
            }
            else if ((keys & (Keys.Shift | Keys.Control)) == (Keys.Shift | Keys.Control))
            {
                // Maximized Window
                Controller.LoadCurrentBinder(BinderManagementStatus.Maximized);
            }
            else
            {
                // Normal Window
                Controller.LoadCurrentBinder(BinderManagementStatus.Normal);
            }
        }
    }
}
