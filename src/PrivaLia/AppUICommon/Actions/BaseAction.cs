using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.Utility;
using PrivaLia.Utility.EventArgs;

namespace PrivaLia.AppUICommon.Actions
{
	/// <summary>
	/// A command of the user interface. Menu items, buttons and check boxes show its text, state and
	/// image, and invoke it; its name keys its id, text, help page and image.
	/// </summary>
	public abstract class BaseAction
	{
		#region Fields

		private readonly BaseController controller;
		private bool enabled = true;
		private bool visible = true;
		private bool isChecked;
		private bool hasPermission = true;
		private int totalInvocations;
		private string text;
		private string menuText;
		private string helpText;
		private string helpTextExt;
		private string imageFileName;
		private Icon icon;
		private Image image;
		private bool imageLoaded;

		#endregion

		/// <summary>
		/// Raised with action help when the control showing the action gets focus or the pointer.
		/// </summary>
		public event UpdateHelpEventHandler UpdateHelpEvent;

		#region Constructors

		/// <summary>
		/// Creates an action of the given controller.
		/// </summary>
		protected BaseAction(BaseController controller)
		{
			this.controller = controller;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The controller the action works on.
		/// </summary>
		public BaseController Controller
		{
			get { return controller; }
		}

		/// <summary>
		/// The action's name.
		/// </summary>
		public abstract ActionNameCategory NameOfAction { get; }

		/// <summary>
		/// The action's name as text; it names the action's help page and image files.
		/// </summary>
		public string ActionName
		{
			get { return NameOfAction.ToString(); }
		}

		/// <summary>
		/// Key of the action among its controller's actions and in the user's action settings: the
		/// action's name when its class is marked [ActionId(HasId = true)], otherwise its class name.
		/// </summary>
		public virtual string ID
		{
			get
			{
				ActionIdAttribute attribute = (ActionIdAttribute)Attribute.GetCustomAttribute(GetType(), typeof(ActionIdAttribute), false);
				if (attribute != null && attribute.HasId)
				{
					return ActionName;
				}
				return GetType().Name;
			}
		}

		/// <summary>
		/// The action's text; by default the action's name in words ("CloseBinder" gives "Close Binder").
		/// </summary>
		public virtual string Text
		{
			get { return text ?? SplitName(ActionName); }
			protected set { text = value; }
		}

		/// <summary>
		/// The text of the action in a menu; by default its Text.
		/// </summary>
		public virtual string MenuText
		{
			get { return menuText ?? Text; }
			protected set { menuText = value; }
		}

		/// <summary>
		/// Help text of the action; by default its Text.
		/// </summary>
		public virtual string HelpText
		{
			get { return helpText ?? Text; }
			protected set { helpText = value; }
		}

		/// <summary>
		/// Further help text of the action; empty by default.
		/// </summary>
		public virtual string HelpTextExt
		{
			get { return helpTextExt ?? string.Empty; }
			protected set { helpTextExt = value; }
		}

		/// <summary>
		/// The action's help page: "ActionName.html" under the environment's help page URL.
		/// </summary>
		public virtual string HelpUrl
		{
			get
			{
				string helpPageUrl = PrivaLia.Config.RuntimeSettings.EnvironmentSettings.HelpPageUrl;
				string baseUrl = string.IsNullOrEmpty(helpPageUrl) ? string.Empty : FileID.AddTrailingURLSlash(helpPageUrl);
				return string.Format("{0}{1}.html", baseUrl, ActionName);
			}
		}

		/// <summary>
		/// File name of the action's image in the Images folder (an .ico file gives the Icon).
		/// </summary>
		public string ImageFileName
		{
			get { return imageFileName; }
			set
			{
				imageFileName = value;
				imageLoaded = false;
				icon = null;
				image = null;
			}
		}

		/// <summary>
		/// The action's icon, null when its image file is not an icon or is missing.
		/// </summary>
		public Icon Icon
		{
			get
			{
				LoadImage();
				return icon;
			}
		}

		/// <summary>
		/// The action's image, null when it has no image file or the file is missing.
		/// </summary>
		public Image Image
		{
			get
			{
				LoadImage();
				return image;
			}
		}

		/// <summary>
		/// Whether the action can be invoked now; set by DetermineState.
		/// </summary>
		public bool Enabled
		{
			get { return enabled; }
			protected set { enabled = value; }
		}

		/// <summary>
		/// Whether controls showing the action are visible.
		/// </summary>
		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}

		/// <summary>
		/// Whether the action's state is on (check boxes and checked menu items); set by DetermineState.
		/// </summary>
		public bool IsChecked
		{
			get { return isChecked; }
			protected set { isChecked = value; }
		}

		/// <summary>
		/// Whether the user may invoke the action (kept in the user's action settings).
		/// </summary>
		public bool HasPermission
		{
			get { return hasPermission; }
			protected set { hasPermission = value; }
		}

		/// <summary>
		/// How many times the user has invoked the action (kept in the user's action settings).
		/// </summary>
		public int TotalInvocations
		{
			get { return totalInvocations; }
			set { totalInvocations = value; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Runs the action when the user has permission and the action is enabled, and counts it.
		/// </summary>
		public void Invoke()
		{
			if (CanInvoke())
			{
				totalInvocations++;
				Run(DoAction);
			}
		}

		/// <summary>
		/// Runs the action with a value chosen by the user (an index, a text, a layout state...).
		/// </summary>
		public void Invoke(object value)
		{
			if (CanInvoke())
			{
				totalInvocations++;
				Run(() => DoAction(value));
			}
		}

		/// <summary>
		/// What the action does.
		/// </summary>
		public abstract void DoAction();

		/// <summary>
		/// What the action does with a value; by default the same as DoAction().
		/// </summary>
		public virtual void DoAction(object value)
		{
			DoAction();
		}

		/// <summary>
		/// Brings Enabled, Visible and IsChecked up to date; the base keeps them as they are.
		/// </summary>
		public virtual void DetermineState()
		{
		}

		/// <summary>
		/// Applies the user's saved settings of the action.
		/// </summary>
		public void SetUserSettings(bool hasPermission, int totalInvocations)
		{
			this.hasPermission = hasPermission;
			this.totalInvocations = totalInvocations;
		}

		/// <summary>
		/// Raises UpdateHelpEvent with the action's help; controlType names the control showing it.
		/// </summary>
		public void UpdateHelp(string controlType)
		{
			UpdateHelpEventHandler handler = UpdateHelpEvent;
			if (handler != null)
			{
				handler(this, new UpdateHelpEventArgs(UpdateHelpEventArgs.HelpType.ActionHelp, Text, HelpText));
			}
		}

		/// <summary>
		/// Runs what the action does; a failure is logged and notified (shown as the user's error option
		/// says) and the program goes on.
		/// </summary>
		private static void Run(System.Action doAction)
		{
			try
			{
				doAction();
			}
			catch (Exception e)
			{
				PrivaLia.AppUIWinForm.Instrumentation.AppUIWinFormInstrumentor.AppUIWinFormMessages.Error(e);
			}
		}

		private bool CanInvoke()
		{
			DetermineState();
			return hasPermission && enabled;
		}

		private void LoadImage()
		{
			if (imageLoaded)
			{
				return;
			}
			imageLoaded = true;
			if (string.IsNullOrEmpty(imageFileName))
			{
				return;
			}
			if (imageFileName.EndsWith(".ico", StringComparison.OrdinalIgnoreCase))
			{
				icon = AppUICommonUtil.GetIcon(imageFileName);
			}
			image = AppUICommonUtil.GetImage(imageFileName);
		}

		private static string SplitName(string name)
		{
			StringBuilder result = new StringBuilder(name.Length + 8);
			for (int i = 0; i < name.Length; i++)
			{
				if (i > 0 && char.IsUpper(name[i]) && !char.IsUpper(name[i - 1]))
				{
					result.Append(' ');
				}
				result.Append(name[i]);
			}
			return result.ToString();
		}

		#endregion
	}
}
