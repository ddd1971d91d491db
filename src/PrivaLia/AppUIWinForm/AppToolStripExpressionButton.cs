using System;
using System.Windows.Forms;
using PrivaLia.Application.Expressions.ExpressionManager;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Tool strip button from the application assembly that runs an application expression when clicked.
	/// </summary>
	public class AppToolStripExpressionButton : ToolStripButton
	{
		private DataController dataController;

		/// <summary>
		/// Gives the button the data controller that runs its expression.
		/// </summary>
		public void InitializeAction(DataController dataController)
		{
			if (dataController == null)
			{
				throw new ArgumentNullException("dataController");
			}
			this.dataController = dataController;
		}

		/// <summary>
		/// Runs the button's expression (its name) among the application's rules expressions; its failure is notified (shown as the user's error option says).
		/// </summary>
		protected override void OnClick(System.EventArgs e)
		{
			base.OnClick(e);
			if (dataController == null)
			{
				return;
			}
			try
			{
				dataController.FireExpression(Name, ExpressionCategory.Rules, null, false, true, this);
			}
			catch (Exception ex)
			{
				Instrumentation.AppUIWinFormInstrumentor.AppUIWinFormMessages.Error(ex);
			}
		}
	}
}
