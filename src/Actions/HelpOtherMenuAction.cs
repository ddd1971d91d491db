/*
 * Help menu action for the main form; its constructor only passes the controller to the shared
 * help action.
 */
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppClient.Actions
{
    public class HelpOtherMenuAction : HelpOtherAction
    {
        #region Constructors

        public HelpOtherMenuAction( MainFormController controller )
            : base( controller )
        {
        }

        #endregion

        public override void DoAction()
       {            
        }
    }
}
