/*
 * Replaces the base controller's comment prompt with a modal dialog that shows the old and new
 * outcome and returns whatever comments the dialog holds when it closes.
 */
using System;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUiCommon.Layout;
using PrivaLia.AppEngine.BusinessDomain;
using PrivaLia.AppEngine.BusinessDomain.Types;
using PrivaLia.AppClient;
using PrivaLia.AppEngine.Workflow;
using PrivaLia.AppEngine.Data;
using System.Windows.Forms;
using PrivaLia.AppSpecification;
using PrivaLia.AppUiCommon;
using PrivaLia.AppUiWpf.Dashboard.Activity;
using System.Windows;

namespace PrivaLia.AppClient.Controllers
{
	/// <summary>
	/// Activity controller.
	/// </summary>
	public class AppClientActivityController : PrivaLia.AppUICommon.Controllers.ActivityController
	{
    public override string GetComments(PrivaLia.AppEngine.BusinessDomain.Activity activity, string newOutcome)
    {
      InputCommentDialog dialog = new InputCommentDialog();

      // With earlier comments, the dialog starts with them, a line break, the current local time
      // in the sortable "s" pattern and another line break, so new text goes below a timestamp.
      if (!String.IsNullOrEmpty(activity.Comments))

        dialog.Comments = String.Format("{0}{1}{2}{3}", activity.Comments, Environment.NewLine, DateTime.Now.ToString("s"), Environment.NewLine);

      dialog.OldOutcome = activity.OutcomeDescription;
               
      dialog.NewOutcome = newOutcome;

      // The dialog result is not read: the Comments value is returned however the dialog was
      // closed.
      dialog.ShowDialog();

      return dialog.Comments;
    }
	}
}
