/*
 * Wires the desktop client's window commands and extra actions into the shared main-form
 * controller. Every state query and command is forwarded to the static PrivaLiaAppClient.MainForm,
 * so this controller holds no window state of its own. InitializeActions must run before the
 * action properties are read. It builds each client action around this controller, keeps it in a
 * field for the matching property, and appends it to the base Actions list after the base set.
 */
using System.Windows.Forms;

using PrivaLia.AppClient.UI;
using PrivaLia.Utility;
using PrivaLia.AppClient.Actions;
using PrivaLia.AppClient.Actions.HelpActions;
using PrivaLia.AppClient.Actions.ToolsActions;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Actions.FormControlActions;
using PrivaLia.AppUICommon.Actions.SpellCheckActions;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppClient.Controllers
{
	/// <summary>
	/// Main-window controller for the desktop client; it adds tools, help, navigation and server
	/// actions to the base set and forwards window commands to PrivaLiaAppClient.MainForm.
	/// </summary>
	public class AppClientMainFormController:MainFormController
	{
		/// <summary>
		/// Each action field stays null until InitializeActions assigns it, so the read-only
		/// properties below return null if read earlier.
		/// </summary>
		private ToolsOptionsAction toolsOptionsAction;
		private UserOptionsAction userOptionsAction;
		private AdvancedUserOptionsAction advancedUserOptionsAction;
		private SpellCheckOptionsAction spellCheckOptionsAction;
		private ToolsSpellCheckAdministerDictionaryAction toolsSpellCheckAdministerDictionaryAction;
		private HelpTopicsAction helpTopicsAction;
		private HelpGlossaryAction helpGlossaryAction;
		private HelpHowToAction helpHowToAction;
		private HelpHomePageAction helpHomePageAction;
		private HelpPrivaLiaAction helpPrivaLiaAction;
		private HelpOtherMenuAction helpOtherAction;
		private HelpAboutPrivaLiaAction helpAboutPrivaLiaAction;		
		private AppClientNavigationUIAction navigationUIAction;		
		private ServerTasksAction serverTasksAction;
		private PrivaLiaTestConnectionPerformanceAction privaLiaTestConnectionPerformanceAction;

		public ToolsOptionsAction ToolsOptionsAction{get{return toolsOptionsAction;}}    
		public UserOptionsAction UserOptionsAction{get{return userOptionsAction;}}
		public AdvancedUserOptionsAction AdvancedUserOptionsAction{get{return advancedUserOptionsAction;}}
		public SpellCheckOptionsAction SpellCheckOptionsAction{get {return spellCheckOptionsAction;}}
		public ToolsSpellCheckAdministerDictionaryAction ToolsSpellCheckAdministerDictionaryAction{get{return toolsSpellCheckAdministerDictionaryAction;}}
		public HelpTopicsAction HelpTopicsAction{get{return helpTopicsAction;}}
    public HelpPrivaLiaAction HelpPrivaLiaAction { get { return helpPrivaLiaAction; } }
		public HelpGlossaryAction HelpGlossaryAction{get{return helpGlossaryAction;}}
		public HelpHomePageAction HelpHomePageAction{get{return helpHomePageAction;}}
    public HelpHowToAction HelpHowToAction { get { return helpHowToAction; } }
		public HelpOtherMenuAction HelpOtherAction{get{return helpOtherAction;}}    
		public PrivaLiaTestConnectionPerformanceAction PrivaLiaTestConnectionPerformanceAction{get{return privaLiaTestConnectionPerformanceAction;}}
		public HelpAboutPrivaLiaAction HelpAboutPrivaLiaAction{get{return helpAboutPrivaLiaAction;}}
		public AppClientNavigationUIAction AppClientNavigationUIAction{get {return navigationUIAction;}}		
		public ServerTasksAction ServerTasksAction{get{return serverTasksAction;}}
		
		public override bool NavPanelVisible
		{
			// The visibility queries return false while MainForm is still null. The commands
			// further down, such as UpdateClientAppComponents, call MainForm with no such check
			// and need the form to exist.
			get{return PrivaLiaAppClient.MainForm != null && PrivaLiaAppClient.MainForm.IsNavPanelVisible;}
		}
		public override bool HelpPanelVisible
		{
			get{return PrivaLiaAppClient.MainForm != null && PrivaLiaAppClient.MainForm.IsHelpPanelVisible;}
		}
		public override bool ApplicationCatalogVisible
		{
			get{return PrivaLiaAppClient.MainForm != null && PrivaLiaAppClient.MainForm.IsAppCatalogVisible;}
		}
		public override string ApplicationCatalogName
		{
			get
			{
				// A configured CatalogName wins, so a setting of "Sales" displays "Sales". When it
				// has no value, the localized ApplicationCatalog.SelfText resource is shown
				// instead.
				if(StringEval.HasValue(PrivaLiaAppClient.UISettings.CatalogName))
                    return PrivaLiaAppClient.UISettings.CatalogName;
				else
					return Resource.String("ApplicationCatalog.SelfText");
			}
		}

		public void UpdateClientAppComponents()
		{
			PrivaLiaAppClient.MainForm.ReloadClientAppComponents();
		}

		public override void TogglePendingData()
		{
			PrivaLiaAppClient.MainForm.TogglePendingData(null);
		}

		public override void ShowDashboardManager()
		{
			PrivaLiaAppClient.MainForm.ShowDashboardManager();
		}

		public override bool IsPendingDataTabVisible()
		{
			{
				return PrivaLiaAppClient.MainForm != null && PrivaLiaAppClient.MainForm.IsPendingDataTabVisible;
			}
		}

		public override void ToggleMaximizedWorkspace()
		{
			// Both the command and the query go through MainForm: this calls MaximizeWorkspace,
			// and IsWorkspaceMaximized below reports the form's current flag.
			PrivaLiaAppClient.MainForm.MaximizeWorkspace();
		}

		public override bool IsWorkspaceMaximized()
		{
			return PrivaLiaAppClient.MainForm != null && PrivaLiaAppClient.MainForm.IsWorkspaceMaximized;
		}

		public override void ExitApplication() 
		{
			// Window states are saved before ExitThread is called, since ExitThread ends the
			// message loop on this thread and closes its forms.
			PrivaLiaAppClient.MainForm.PersistWindowStates();
		  System.Windows.Forms.Application.ExitThread();
		}

		public override void ToggleApplicationCatalog()
		{
			PrivaLiaAppClient.MainForm.ToggleApplicationCatalog();
		}

		public override void ToggleNavigationPanel()
		{
			PrivaLiaAppClient.MainForm.ToggleNavigationPanel();
		}

		public override void ToggleHelpPanel()
		{
			PrivaLiaAppClient.MainForm.ToggleHelpPanel();
		}

		public override void ActivateHelpPanel()
		{
			PrivaLiaAppClient.MainForm.ActivateHelpPanel();
		}

		public override void InitializeActions()
		{
			// The base set is built first so the client actions land after it in base.Actions;
			// each new action receives this controller.
			base.InitializeActions ();
			toolsOptionsAction = new ToolsOptionsAction(this);
			userOptionsAction =	new UserOptionsAction(this);
			advancedUserOptionsAction = new AdvancedUserOptionsAction(this);
			spellCheckOptionsAction =  new SpellCheckOptionsAction(this);
			toolsSpellCheckAdministerDictionaryAction = new ToolsSpellCheckAdministerDictionaryAction(this);
			helpTopicsAction = new HelpTopicsAction(this);
      helpPrivaLiaAction = new HelpPrivaLiaAction( this );
			helpGlossaryAction = new HelpGlossaryAction(this);			
			helpHomePageAction = new HelpHomePageAction(this);
      helpHowToAction = new HelpHowToAction( this );
			helpOtherAction = new HelpOtherMenuAction(this);
			privaLiaTestConnectionPerformanceAction = new PrivaLiaTestConnectionPerformanceAction(this);			
			helpAboutPrivaLiaAction =  new HelpAboutPrivaLiaAction(this);			
			navigationUIAction = new AppClientNavigationUIAction(this);			
			serverTasksAction = new ServerTasksAction(this);


			// Only actions in this list join base.Actions. All fifteen fields created above are
			// listed, so adding an action needs a field, a property, a constructor call above and
			// an entry in this array.
			base.Actions.AddRange(new BaseAction[]
			{toolsOptionsAction,userOptionsAction, advancedUserOptionsAction,spellCheckOptionsAction, toolsSpellCheckAdministerDictionaryAction,
       helpTopicsAction, helpPrivaLiaAction, helpGlossaryAction, helpHomePageAction, helpHowToAction,
       helpOtherAction, 
       privaLiaTestConnectionPerformanceAction, helpAboutPrivaLiaAction, 
			 navigationUIAction, serverTasksAction});
		}
	}
}
