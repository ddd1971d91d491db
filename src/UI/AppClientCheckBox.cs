using System;
using System.ComponentModel;
using System.Windows.Forms;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions;

namespace PrivaLia.AppClient.UI
{
	/// <summary>
	/// Summary description for AppClientCheckBox.
	/// </summary>
	public class AppClientCheckBox : System.Windows.Forms.CheckBox, IActionable
	{
		private System.ComponentModel.Container components;
		private BaseAction action;
		private bool useMenuStyleText = true;

		[Browsable(false)]
		public static string SelfText
		{
			get
			{
				return Resource.String("AppClientCheckBox.SelfText");
			}
		}

		/// <summary>
		/// Property.  This object references an action object to define it's 
		/// behavior and text
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BaseAction Action
		{
			get
			{
				return action;
			}

			set
			{
				action = value;
				// Action must not be null here, since InitializeAction reads it right away.
				InitializeAction();
			}
		}

		/// <summary>
		/// The designer cannot change the Text attribute of this class.
		/// It's value can be set via an assigned ToolAction, MenuAction or MethodAction
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Text
		{
			get
			{
				if (DesignMode)
				{
					// Placeholder returned at design time so the designer does not need an action.
					return "Text comes from Action object";
				}
				else if (action == null)
				{
					return String.Empty;
				}
				else	
				{
					if (useMenuStyleText)
						return action.MenuText;
					else
						return action.Text;
				}
			}
			// Assigned text is ignored; the displayed text always comes from the action.
			set {}
		}

		public bool UseMenuStyleText
		{
			get { return useMenuStyleText; }
			set { useMenuStyleText = value; }
		}
		
		/// <summary>
		/// Regular constructor
		/// </summary>
		public AppClientCheckBox()
		{
			InitializeComponent();
			InitializeEvents();
		}

		/// <summary>
		/// Constructs a AppClientCheckBox object with a specific action. This 
		/// action was created by the UIAdapter of this application.
		/// </summary>
		/// <param name="action"></param>
		public AppClientCheckBox(BaseAction action)
		{
			InitializeComponent();
			this.action = action;
			InitializeAction();
			InitializeEvents();
		}

		/// <summary>
		/// COnstructs a AppClientCheckBox with a specific action.  This action
		/// was created by the UIAdapter for this application.
		/// </summary>
		/// <param name="action"></param>
		/// <param name="useMenuStyleText"></param>
		public AppClientCheckBox(BaseAction action, bool useMenuStyleText) : this(action)
		{
			// Runs after this(action), so the choice of text style is set after the action has
			// been applied.
			this.useMenuStyleText = useMenuStyleText;
		}

		/// <summary>
		/// Method wires events of the control with handlers
		/// </summary>
		private void InitializeEvents()
		{
			Click		+= new EventHandler(OnClick);
			GotFocus	+= new EventHandler(OnGotFocus);
		}

		/// <summary>
		/// Method initializes default control state 
		/// </summary>
		private void InitializeAction()
		{
			Checked		= action.IsChecked;
			// The control Name is taken from the action text, so two checks bound to the same
			// action get the same Name.
			Name        = action.Text;
		}

		/// <summary>
		/// Forces the action object to respond as if the button was pressed.  This
		/// also marks the menu item as selected
		/// </summary>
		public void Invoke()
		{
			action.Invoke();
		}

		public void DetermineState()
		{
			action.DetermineState();
			// Hidden unless the action is visible and the user has permission for it.
			Visible		= action.Visible && action.HasPermission;
			Enabled		= action.Enabled;
			Checked		= action.IsChecked;
		}

		#region Component Designer Generated Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// Event Handler for the 'Click' event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnClick(object sender, EventArgs e)
		{
			// The Click, GotFocus and hover handlers all dereference action; a box built with the
			// default constructor and no Action set will throw on these events.
			action.Invoke();
		}

		/// <summary>
		/// Event Handler for the 'GotFocus' event.  Purpose is for online help
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnGotFocus(object sender, EventArgs e)
		{
			action.UpdateHelp(SelfText);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// Overriden 
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover (e);
			action.UpdateHelp(SelfText);
		}


		#endregion
	}
}
