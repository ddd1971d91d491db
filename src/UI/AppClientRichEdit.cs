using System;
using System.Windows.Forms;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.UI;

namespace PrivaLia.AppClient.UI
{
	/// <summary>
	/// Summary description for AppClientRichEdit.
	/// </summary>
	public class AppClientRichEdit : RichTextBox, IActionable
	{
		System.ComponentModel.Container components = null;

		private BaseAction action;

		public static string SelfText 
		{
			get 
			{
				return Resource.String("AppClientRichEdit.SelfText"); 
			} 
		} 

		/// <summary>
		/// Gets or sets the Action the control needs to subscribe to.
		/// </summary>
		public BaseAction Action
		{
			get {return action;}
			set {action = value;}
		}

		/// <summary>
		/// Creates a AppClientRichEdit
		/// </summary>
		/// <param name="action">The controlling action.</param>
		public AppClientRichEdit(BaseAction action)
		{
			InitializeComponent();
			
			this.action = action;
			// The control is named after the action's text, so action must not be null here, and
			// every method below also assumes it is set.
			this.Name = action.Text;
		}

		/// <summary>
		/// Determines the enabled and visable states of the controller
		/// </summary>
		public void DetermineState()
		{
			action.DetermineState();
			// The box is shown only when the action is visible and the user also has permission
			// for it; enabled state follows the action alone.
			this.Visible = (action.Visible && action.HasPermission);
			this.Enabled = action.Enabled;
		}

		/// <summary>
		/// Disposes the components of the control.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)  components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Updates the help page action section when the mouse point
		/// hovers over the AppClientRichEdit control.
		/// </summary>
		/// <param name="e">The mouse event information.</param>
		protected override void OnMouseHover(System.EventArgs e)
		{
			base.OnMouseHover(e);

			// Hovering and focus both push the same fixed resource text into help rather than text
			// supplied by the action.
			action.UpdateHelp(SelfText);
		}

		/// <summary>
		/// Updates the help page action section when the control gets focus.
		/// </summary>
		/// <param name="e">The event information.</param>
		protected override void OnGotFocus (EventArgs e)
		{
			base.OnGotFocus (e);

			action.UpdateHelp(SelfText);
		}

		/// <summary>
		/// Propagates the text back into the underlying business object.
		/// </summary>
		/// <param name="e">The event information.</param>
		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			
			// The edited text goes back through the action only when focus leaves, so an edit is
			// not passed on until the user moves away.
			action.Invoke(this.Text);
		}

		#region Component Designer generated code


		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}


		#endregion
	}
}
