/*
 * Runs the borderless login splash window and the whole client start-up that follows a successful
 * logon. The constructor records the UI thread's synchronization context, builds the controls and
 * fills the labels. It then chooses between a Windows-identity (LDAP) logon and a manual
 * name-and-password logon. OK, or the Shown event in LDAP mode, starts OnLoginWorkerDoWork on a
 * pool thread. That method authenticates and then initializes settings, schema, controllers,
 * mapping and rules in steps, marshalling every UI touch back through the captured context. When
 * the worker returns, the completion handler either closes the form with DialogResult.OK or
 * switches to manual logon. The Cancel flag is polled between steps.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using PrivaLia.AppClient.Instrumentation;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppEngine.Runtime.API;
using PrivaLia.AppServer.UpdateServer.Common;
using PrivaLia.AppSpec.Settings;
using PrivaLia.AppUICommon.Mapping;
using PrivaLia.AppUICommon.UI.Instrumentation;
using PrivaLia.AppUIWinForm.Controls;
using PrivaLia.DB.Schema;
using PrivaLia.Utility;
using PrivaLia.Utility.Instrumentation;
using PrivaLia.WinFormCore;

namespace PrivaLia.AppClient.UI
{
	public class LoginForm : Form
	{
		private readonly CommandLine commandLine;
		private Label usernameLabel;
		private Label passwordLabel;
		private TextBox usernameEdit;
		private TextBox passwordEdit;
		private HorizontalDlgControlPanel horizontalDlgControlPanel;
		/// <summary>
		/// Written by LostFocus and by Enter-key handling. A failed manual logon puts focus back
		/// here and selects the text.
		/// </summary>
		private TextBox lastEditToLoseFocus;
		private Label overriddenLabel;
		private Label progressLabel;
		private Label versionLabel;
		/// <summary>
		/// Set on the worker thread and read by the completion handler on the UI thread. It is
		/// never reset between attempts.
		/// </summary>
		private bool userAuthenticated;
		/// <summary>
		/// Written only by ConfigureLDAPDisplay.
		/// </summary>
		private bool useLDAPLogon;
		private Syncfusion.Windows.Forms.Tools.ProgressBarAdv progressBarAdv;
		private Label environmentNameLbl;
		private readonly Container components;
		/// <summary>
		/// Every call from the worker into the UI goes through Send on this context. Send blocks
		/// the worker until the UI thread has run the delegate, so progress steps and UI-thread
		/// initialization finish in order.
		/// </summary>
		private SynchronizationContext syncContext;
		private Label licenseLabel;
		/// <summary>
		/// Point.Empty means no drag is in progress. A left press exactly at client (0,0) is
		/// indistinguishable from that, so it starts no drag.
		/// </summary>
		private Point downPoint = Point.Empty;
		/// <summary>
		/// Set by Cancel and checked by the worker between start-up steps. A step already running
		/// is not interrupted.
		/// </summary>
		private bool cancel;
		/// <summary>
		/// A Thread can be started only once. The worker therefore checks its state before starting
		/// it, and the dialog appears at most once per form.
		/// </summary>
		private readonly Thread nonReleaseThread = new Thread(ShowNonReleaseDialog);

		public LoginForm(PrivaLiaAppClient.HostAndPortSource hostAndPortSource
		, CommandLine commandLine
		, string environmentName)
		{
			// Read before anything else. The worker and its completion callback rely on this being
			// the context of the thread that owns the form.
			syncContext = SynchronizationContext.Current;

			this.commandLine = commandLine;
			// The control fields are null until InitializeComponent runs. Every Initialize call
			// below writes to them, so it must come first.
			InitializeComponent();
			InitializeEventHandlers();
			InitializeXpressBackgroundImage();
			InitializeOverrideLabel(hostAndPortSource);
			InitializeAndConfigureLDAP();
			InitializeVersionLabel();
			InitializeEnvironmentLabel(environmentName);
			InitializeLicenseLabel();

			usernameEdit.Focus();
		}

		private void InitializeAndConfigureLDAP()
		{
			// Manual logon is forced when the command line asks for a prompt or when a non-blank
			// saved username exists. For example, a saved value of "  " trims to length 0 and does
			// not force it.
			string curUser = PrivaLiaConfigurationManager.AppSettings.Settings["username"] != null
				             ? PrivaLiaConfigurationManager.AppSettings.Settings["username"].Value
				             : string.Empty;
			bool defaultToManuaLogin = commandLine.PromptLogon || (!string.IsNullOrEmpty(curUser) && curUser.Trim().Length > 0);
			bool isLDAP = false;
			if (!defaultToManuaLogin)
			{
				try
				{
					// LDAP is asked about only when manual logon is not forced. Any failure, such
					// as no server connection, falls back to manual logon.
					isLDAP = CVEngine.Instance.IsLdapEnabled();
				}
				catch
				{
					// leave isLDAP as false if we can't connect
				}
			}
			ConfigureLDAPDisplay(isLDAP);
		}

		private void InitializeXpressBackgroundImage()
		{
			// The designer image stays unless the Xpress component is licensed.
			if(CVEngine.Instance.LicenseManager.IsLicensed(PrivaLiaComponent.Xpress))
			{
				BackgroundImage = PrivaLiaLogoHelper.GetXpressSplashScreenImage();
			}
		}

		private void InitializeLicenseLabel()
		{
			// The warning text is fetched only when the client is online and the application
			// server is activated. Otherwise the label stays empty.
			if (CVEngine.Instance.ConnectionManager.IsOnLine && CVEngine.Instance.ConnectionManager.IsAppServerActivated)
			{
				licenseLabel.Text = CVEngine.Instance.LicenseManager.GetDesktopWarningMessage(5);
			}
		}

		private void InitializeEnvironmentLabel(string environmentName)
		{
			if(StringEval.HasValue(environmentName))
			{
				environmentNameLbl.Text = environmentName;
			}
			else
			{
				// With no environment name, the label shows two resource messages on two lines
				// instead.
				environmentNameLbl.Text = string.Format("{0}\r\n{1}", Resource.String("LoginForm.Error.Contact"), Resource.String("LoginForm.Error.Activated"));
			}
		}

		private void InitializeVersionLabel()
		{
			Version v = ReflectionUtil.GetCallerAssemblyVersion();
			versionLabel.Text = Resource.String("LoginForm.DesktopVersion", v.ToString(3));
		}

		private void InitializeEventHandlers()
		{
			usernameEdit.KeyDown += OnEditKeyDown;
			passwordEdit.KeyDown += OnEditKeyDown;
			horizontalDlgControlPanel.OKButton.Click += OKButtonClick;
			horizontalDlgControlPanel.CancelButton.Click += CancelButtonClick;
			usernameEdit.LostFocus += OnEditLostFocus;
			passwordEdit.LostFocus += OnEditLostFocus;
		}

		private void InitializeOverrideLabel(PrivaLiaAppClient.HostAndPortSource hostAndPortSource)
		{
			// The designer text holds a {0} placeholder that Format fills. After one call the
			// placeholder is gone, so a second call would change nothing.
			switch (hostAndPortSource)
			{
				case PrivaLiaAppClient.HostAndPortSource.FromCmdLine:
					overriddenLabel.Text = string.Format(overriddenLabel.Text, "command line");
					overriddenLabel.Visible = true;
					break;
				case PrivaLiaAppClient.HostAndPortSource.FromUserDialog:
					overriddenLabel.Text = string.Format(overriddenLabel.Text, "manual settings");
					overriddenLabel.Visible = true;
					break;
				default:
					overriddenLabel.Visible = false;
					break;
			}
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginForm));
			this.usernameLabel = new System.Windows.Forms.Label();
			this.passwordLabel = new System.Windows.Forms.Label();
			this.usernameEdit = new System.Windows.Forms.TextBox();
			this.passwordEdit = new System.Windows.Forms.TextBox();
			this.overriddenLabel = new System.Windows.Forms.Label();
			this.progressLabel = new System.Windows.Forms.Label();
			this.progressBarAdv = new Syncfusion.Windows.Forms.Tools.ProgressBarAdv();
			this.versionLabel = new System.Windows.Forms.Label();
			this.environmentNameLbl = new System.Windows.Forms.Label();
			this.horizontalDlgControlPanel = new PrivaLia.WinFormCore.HorizontalDlgControlPanel();
			this.licenseLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.progressBarAdv)).BeginInit();
			this.SuspendLayout();
			// 
			// usernameLabel
			// 
			this.usernameLabel.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.usernameLabel.BackColor = System.Drawing.Color.Transparent;
			this.usernameLabel.ForeColor = System.Drawing.SystemColors.WindowText;
			this.usernameLabel.Location = new System.Drawing.Point(285, 249);
			this.usernameLabel.Name = "usernameLabel";
			this.usernameLabel.Size = new System.Drawing.Size(64, 21);
			this.usernameLabel.TabIndex = 0;
			this.usernameLabel.Text = "&Name: ";
			// 
			// passwordLabel
			// 
			this.passwordLabel.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.passwordLabel.BackColor = System.Drawing.Color.Transparent;
			this.passwordLabel.ForeColor = System.Drawing.SystemColors.WindowText;
			this.passwordLabel.Location = new System.Drawing.Point(285, 273);
			this.passwordLabel.Name = "passwordLabel";
			this.passwordLabel.Size = new System.Drawing.Size(67, 26);
			this.passwordLabel.TabIndex = 1;
			this.passwordLabel.Text = "&Password:";
			// 
			// usernameEdit
			// 
			this.usernameEdit.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.usernameEdit.Location = new System.Drawing.Point(349, 249);
			this.usernameEdit.Name = "usernameEdit";
			this.usernameEdit.Size = new System.Drawing.Size(152, 20);
			this.usernameEdit.TabIndex = 2;
			// 
			// passwordEdit
			// 
			this.passwordEdit.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.passwordEdit.Location = new System.Drawing.Point(349, 273);
			this.passwordEdit.Name = "passwordEdit";
			this.passwordEdit.PasswordChar = '*';
			this.passwordEdit.Size = new System.Drawing.Size(152, 20);
			this.passwordEdit.TabIndex = 3;
			// 
			// overriddenLabel
			// 
			this.overriddenLabel.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.overriddenLabel.BackColor = System.Drawing.Color.Transparent;
			this.overriddenLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.overriddenLabel.ForeColor = System.Drawing.Color.Black;
			this.overriddenLabel.Location = new System.Drawing.Point(327, 211);
			this.overriddenLabel.Name = "overriddenLabel";
			this.overriddenLabel.Size = new System.Drawing.Size(174, 35);
			this.overriddenLabel.TabIndex = 7;
			this.overriddenLabel.Text = "Application Server address overridden by {0}.";
			this.overriddenLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.overriddenLabel.Visible = false;
			// 
			// progressLabel
			// 
			this.progressLabel.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.progressLabel.BackColor = System.Drawing.Color.Transparent;
			this.progressLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.progressLabel.ForeColor = System.Drawing.Color.Black;
			this.progressLabel.Location = new System.Drawing.Point(21, 278);
			this.progressLabel.Name = "progressLabel";
			this.progressLabel.Size = new System.Drawing.Size(266, 23);
			this.progressLabel.TabIndex = 8;
			this.progressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// progressBarAdv
			// 
			this.progressBarAdv.BackGradientEndColor = System.Drawing.Color.White;
			this.progressBarAdv.BackGradientStartColor = System.Drawing.Color.LightGray;
			this.progressBarAdv.BackgroundStyle = Syncfusion.Windows.Forms.Tools.ProgressBarBackgroundStyles.Gradient;
			this.progressBarAdv.BackMultipleColors = new System.Drawing.Color[0];
			this.progressBarAdv.BackSegments = false;
			this.progressBarAdv.BackTubeEndColor = System.Drawing.Color.White;
			this.progressBarAdv.BackTubeStartColor = System.Drawing.Color.LightGray;
			this.progressBarAdv.BorderColor = System.Drawing.Color.Black;
			this.progressBarAdv.BorderSingle = System.Windows.Forms.ButtonBorderStyle.None;
			this.progressBarAdv.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.progressBarAdv.CustomWaitingRender = false;
			this.progressBarAdv.FontColor = System.Drawing.Color.White;
			this.progressBarAdv.ForegroundImage = null;
			this.progressBarAdv.GradientEndColor = System.Drawing.Color.Lime;
			this.progressBarAdv.GradientStartColor = System.Drawing.Color.Red;
			this.progressBarAdv.Location = new System.Drawing.Point(24, 304);
			this.progressBarAdv.MultipleColors = new System.Drawing.Color[0];
			this.progressBarAdv.Name = "progressBarAdv";
			this.progressBarAdv.ProgressStyle = Syncfusion.Windows.Forms.Tools.ProgressBarStyles.Tube;
			this.progressBarAdv.SegmentWidth = 12;
			this.progressBarAdv.Size = new System.Drawing.Size(311, 18);
			this.progressBarAdv.TabIndex = 22;
			this.progressBarAdv.ThemesEnabled = true;
			this.progressBarAdv.TubeEndColor = System.Drawing.Color.Black;
			this.progressBarAdv.TubeStartColor = System.Drawing.Color.Red;
			this.progressBarAdv.Value = 0;
			this.progressBarAdv.Visible = false;
			this.progressBarAdv.WaitingGradientWidth = 400;
			// 
			// versionLabel
			// 
			this.versionLabel.BackColor = System.Drawing.Color.Transparent;
			this.versionLabel.ForeColor = System.Drawing.Color.DimGray;
			this.versionLabel.Location = new System.Drawing.Point(397, 114);
			this.versionLabel.Name = "versionLabel";
			this.versionLabel.Size = new System.Drawing.Size(104, 20);
			this.versionLabel.TabIndex = 23;
			this.versionLabel.Text = "Version";
			this.versionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// environmentNameLbl
			// 
			this.environmentNameLbl.BackColor = System.Drawing.Color.Transparent;
			this.environmentNameLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.environmentNameLbl.ForeColor = System.Drawing.SystemColors.AppWorkspace;
			this.environmentNameLbl.Location = new System.Drawing.Point(288, 138);
			this.environmentNameLbl.Name = "environmentNameLbl";
			this.environmentNameLbl.Size = new System.Drawing.Size(213, 33);
			this.environmentNameLbl.TabIndex = 24;
			this.environmentNameLbl.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// horizontalDlgControlPanel
			// 
			this.horizontalDlgControlPanel.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.horizontalDlgControlPanel.BackColor = System.Drawing.Color.Transparent;
			this.horizontalDlgControlPanel.Location = new System.Drawing.Point(341, 298);
			this.horizontalDlgControlPanel.Name = "horizontalDlgControlPanel";
			this.horizontalDlgControlPanel.Size = new System.Drawing.Size(168, 32);
			this.horizontalDlgControlPanel.TabIndex = 6;
			// 
			// licenseLabel
			// 
			this.licenseLabel.BackColor = System.Drawing.Color.Transparent;
			this.licenseLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.licenseLabel.ForeColor = System.Drawing.Color.Red;
			this.licenseLabel.Location = new System.Drawing.Point(288, 172);
			this.licenseLabel.Name = "licenseLabel";
			this.licenseLabel.Size = new System.Drawing.Size(213, 18);
			this.licenseLabel.TabIndex = 25;
			this.licenseLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// LoginForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = new System.Drawing.Size(524, 344);
			this.ControlBox = false;
			this.Controls.Add(this.licenseLabel);
			this.Controls.Add(this.progressLabel);
			this.Controls.Add(this.environmentNameLbl);
			this.Controls.Add(this.versionLabel);
			this.Controls.Add(this.progressBarAdv);
			this.Controls.Add(this.overriddenLabel);
			this.Controls.Add(this.horizontalDlgControlPanel);
			this.Controls.Add(this.passwordEdit);
			this.Controls.Add(this.usernameEdit);
			this.Controls.Add(this.passwordLabel);
			this.Controls.Add(this.usernameLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LoginForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "LoginForm";
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
			this.Shown += new System.EventHandler(this.LoginForm_Shown);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
			((System.ComponentModel.ISupportInitialize)(this.progressBarAdv)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// In LDAP mode the name box is read-only, the password is hidden and OK is disabled,
		/// because the logon starts by itself from Shown. A failed LDAP logon calls this again with
		/// false, which re-enables OK and shows the password. The name is the Windows account name
		/// in LDAP mode and the trimmed saved username otherwise. Any exception is swallowed and
		/// leaves the name box as it was.
		/// </summary>
		private void ConfigureLDAPDisplay(bool isLDAP)
		{
			useLDAPLogon = isLDAP;

			usernameEdit.ReadOnly = useLDAPLogon;
			passwordLabel.Visible = !useLDAPLogon;
			passwordEdit.Visible = !useLDAPLogon;
			horizontalDlgControlPanel.OKButton.Enabled = !useLDAPLogon;

			try
			{
				if (useLDAPLogon)
				{
					var userIdentity = WindowsIdentity.GetCurrent();
					if (userIdentity != null)
					{
						usernameEdit.Text = userIdentity.Name;
						// Only the name string is kept, so the identity is disposed right away.
						// The return skips loading the saved username.
						userIdentity.Dispose();
						return;
					}
				}

				string curUser = PrivaLiaConfigurationManager.AppSettings.Settings["username"] != null
					                 ? PrivaLiaConfigurationManager.AppSettings.Settings["username"].Value
					                 : string.Empty;
				usernameEdit.Text = string.IsNullOrEmpty(curUser) ? string.Empty : curUser.Trim();
			}
			catch (Exception)
			{
			}
		}

		private void OnEditLostFocus(object sender, EventArgs e)
		{
			if (sender is TextBox)
			{
				lastEditToLoseFocus = (TextBox) sender;
			}
		}

		/// <summary>
		/// Runs on the pool thread after OnLoginWorkerDoWork returns, whether it returned early,
		/// finished or had an exception caught. It passes the current cancel value as the Cancelled
		/// flag, which the handler does not read.
		/// </summary>
		void LoginCompleteCallback(IAsyncResult result)
		{
			syncContext.Send((state) => OnLoginWorkerRunWorkerCompleted(null, (RunWorkerCompletedEventArgs)state)
				, new RunWorkerCompletedEventArgs(null, null, cancel));
		}

		private void OnLoginWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Filled to 100 here and hidden at the end of this method, so the full bar is never
			// visible for long.
			progressBarAdv.Value = 100;
			horizontalDlgControlPanel.OKButton.Enabled = true;
			if (userAuthenticated)
			{
				DialogResult = DialogResult.OK;
			}
			else
			{
				// A failed LDAP logon shows no error. It switches the form to manual entry so the
				// user can type a password.
				if (useLDAPLogon)
				{
					progressLabel.Text = string.Empty;
					ConfigureLDAPDisplay(false);
				}
				else
				{
					AppClientInstrumentor.AppClientMessages.Error(null, Resource.String("Login.Log.Failed"));
					progressLabel.Text = "Authentication Failed";
					SetFocusOnLastEditUsed();
				}
			}
			progressLabel.Visible = true;
			progressBarAdv.Visible = false;
		}

		private void SetFocusOnLastEditUsed()
		{
			if (lastEditToLoseFocus != null)
			{
				lastEditToLoseFocus.Focus();
				lastEditToLoseFocus.SelectAll();
			}
		}

		/// <summary>
		/// Runs on the UI thread while the worker waits in Send. The exact values 25 and 70 trigger
		/// UI-thread initialization here, so changing those percentages in the worker would skip
		/// that work.
		/// </summary>
		private void OnLoginWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			progressLabel.Text = e.UserState.ToString();
			progressBarAdv.Value = e.ProgressPercentage;

			if (e.ProgressPercentage == 25)
			{
				AppClientInstrumentor.AppClientMessages.Administrative(Resource.String("Login.Log.Expression"));
				using (new WaitCursorCV())
				{
					PrivaLiaAppClient.InitializeExpressLib();
				}
			}
			if (e.ProgressPercentage == 70)
			{
				AppClientInstrumentor.AppClientMessages.Administrative(Resource.String("Login.Log.DesktopUI"));
				// This needs CurrentUser, which exists only after authentication, so it must stay
				// behind the 70% step.
				PrivaLiaAppClient.UserPrefsController.UISettings = CVEngine.Instance.CurrentUser.UserSettings.UISettings;
				using (new WaitCursorCV())
				{
					PrivaLiaAppClient.InitializeDesktopUI();
				}
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread via BeginInvoke; every UI update goes through
		/// ReportProgress, which marshals to the captured UI context, as do the reads of
		/// usernameEdit.Text and passwordEdit.Text. Exceptions are caught here, so
		/// LoginCompleteCallback still runs and re-enables the OK button.
		/// </summary>
		private void OnLoginWorkerDoWork(object sender, DoWorkEventArgs e)
		{
			ReportProgress(10, Resource.String("Login.Message.AuthenticateUser"));
			try
			{
				string username = null;
				// The text boxes belong to the UI thread, so they are read there.
				syncContext.Send(state => username = usernameEdit.Text, null);
				if (useLDAPLogon)
				{
					var userIdentity = WindowsIdentity.GetCurrent();
					if (userIdentity != null)
					{
						// The binary SID is UU-encoded and each encoded byte is copied into one
						// char. The resulting string goes to AutoLogon together with the Windows
						// account name.
						byte[] binUserSID = new byte[userIdentity.User.BinaryLength];
						userIdentity.User.GetBinaryForm(binUserSID, 0);

						byte[] uuenctypted = CryptoUtil.UUEncodewPadInfo(binUserSID);
						char[] strArray = new char[uuenctypted.Length];
						Array.Copy(uuenctypted, strArray, uuenctypted.Length);
						string SIDString = new string(strArray);
						userIdentity.Dispose();

						if (StringEval.HasValue(username) && StringEval.HasValue(SIDString))
						{
							userAuthenticated = CVEngine.Instance.AutoLogon(username, SIDString);
						}
					}
					// A failed LDAP logon returns at once. The completion handler then switches to
					// manual entry.
					if (!userAuthenticated)
					{
						return;
					}
				}
				else
				{
					string password = null;
					syncContext.Send(state => password = passwordEdit.Text, null);
					// A blank name or password skips the server call, so userAuthenticated stays
					// false and the form reports "Authentication Failed".
					if (StringEval.HasValue(username) && StringEval.HasValue(password))
					{
						userAuthenticated = CVEngine.Instance.Authenticate(username, password);
					}
				}

				if (cancel) return;

				if (userAuthenticated)
				{
					PrivaLiaAppClient.AppClientRulesEngineController.StartLoadRules();
					// Repeated logon attempts on the same form reach this check again. The thread
					// is started only if it has never run.
					if ((nonReleaseThread.ThreadState & ThreadState.Unstarted) == ThreadState.Unstarted)
					{
						nonReleaseThread.Start();
					}

					AppClientInstrumentor.AppClientMessages.Administrative(Resource.String("Login.Log.Success"));
					if (cancel) return;

					ReportProgress(15, Resource.String("Login.Message.CheckUpdates"));
					bool desktopUpdate = false;
					// The update check runs on the UI thread. If it finds an update, the worker
					// returns with userAuthenticated still true, and the form closes with OK
					// without further initialization.
					syncContext.Send(state => desktopUpdate = PrivaLiaAppClient.CheckForDesktopUpdate(), null);
					AppClientInstrumentor.AppClientMessages.Administrative(Resource.String("Login.Log.Updates", desktopUpdate.ToString()));
					if (desktopUpdate) return;

					#region InitializeSettings

					AppClientInstrumentor.AppClientMessages.Administrative(Resource.String("Login.Log.InitializingSettings"));
					string internalMessage = Resource.String("Login.Message.InitializingSettings");

					ReportProgress(20, internalMessage);

					CVEngine.Instance.InitSettings();
					if (cancel) return;

					AppClientInstrumentor.AppClientMessages.Administrative(Resource.String("Login.Log.InitializingDataProvider"));
					// Percentage 25 makes the progress handler initialize the expression library
					// before navigation loads.
					ReportProgress(25, internalMessage);
					if (cancel) return;

					AppClientInstrumentor.AppClientMessages.Administrative(Resource.String("Login.Log.LoadingNavigation"));
					ReportProgress(30, internalMessage);
					PrivaLiaAppClient.AppClientDataController.DBNavItemCollection = CVEngine.Instance.GetDBSearches();
					if (cancel) return;

					AppClientInstrumentor.AppClientMessages.Administrative(Resource.String("Login.Log.LoadingSchema"));
					ReportProgress(40, internalMessage);
					SchemaManager.Schema = PrivaLiaAppClient.AppClientDataController.CVDataProvider.GetSchema();
					PrivaLiaAppClient.AppUpdateManager.InitializeOnStartup(commandLine.GetApplicationDlls);

					ReportProgress(45, internalMessage);
					if (cancel) return;

					#endregion

					#region Initialize Desktop

					string desktopMessage = Resource.String("Login.Message.InitializingDesktop");

					ReportProgress(50, desktopMessage);

					// Filters are read from the data controller, so the controllers must be
					// initialized first.
					PrivaLiaAppClient.InitializeControllers();

					CVEngine.Instance.Filters = PrivaLiaAppClient.AppClientDataController.FilterCollection;

					if (cancel) return;

					ReportProgress(65, Resource.String("Login.Message.InitializingMapping"));
					AppClientInstrumentor.AppClientMessages.Administrative("Initialize Mapping");

					// Mapping is set up only when there is a current user. Failures are logged and
					// do not stop the logon.
					EffectiveUser currentUser = CVEngine.Instance.CurrentUser;
					if (currentUser != null)
					{
						try
						{
							MappingSession.Instance.InitializeMapping(currentUser.MapMode);
							if (MappingSession.Instance.IsMappingAvailable())
							{
								MappingSession.Instance.GetMapController().BinderController = PrivaLiaAppClient.AppClientBinderController;
								MappingSession.Instance.GetMapController().DataController = PrivaLiaAppClient.AppClientDataController;
								CVEngine.Instance.ExpressLib.MapAPI = MappingSession.Instance.GetMapController().GetMapExpressionAPI();
							}
						}
						catch (Exception ex)
						{
							AppClientInstrumentor.AppClientMessages.Error(ex);
						}
					}
					if (cancel) return;
					// Percentage 70 makes the progress handler set UI settings and build the
					// desktop UI, after mapping is wired.
					ReportProgress(70, desktopMessage);

					AppClientInstrumentor.AppClientMessages.Administrative(Resource.String("Login.Log.InitializingDataSet"));
					ReportProgress(80, internalMessage);
					PrivaLiaAppClient.AppClientDataController.InitializeFormsDSFromCache();
					if (cancel) return;

					ReportProgress(90, Resource.String("Login.Message.InitializingRules"));
					PrivaLiaAppClient.AppClientRulesEngineController.InitializeRulesEngine();
					PrivaLiaAppClient.AppClientSchemaController.InitializeAttributeFieldGroups();
					if (cancel) return;

					// The last step, with no cancel check after it.
					PrivaLiaAppClient.AppClientDataController.InitializeHolidayTables();
					#endregion
				}
			}
			catch (AppServerLockedException ex)
			{
				// These handlers show their message box from the worker thread.
				userAuthenticated = false;
				if (string.IsNullOrEmpty(ex.Message))
				{
					MessageBox.Show("The Application Server is currently locked", "PrivaLia Desktop");
				}
				else
				{
					MessageBox.Show(ex.Message, "PrivaLia Desktop");
				}
			}
			catch (PrivaLiaException ex)
			{
				userAuthenticated = false;
				MessageBox.Show(ex.Message, "PrivaLia Desktop");
			}
			catch (PrivaLiaLicenseException ex)
			{
				// userAuthenticated is left as it was, so a licence error after a successful logon
				// still closes the form with OK.
				MessageBox.Show(ex.Message, "PrivaLia License Manager");
			}
			catch (Exception ex)
			{
				// A logon whose initialization failed does not open the desktop. Without the application
				// assembly it goes on, so that the desktop says that the assembly is missing.
				userAuthenticated = userAuthenticated && !CVEngine.Instance.ApplicationLibraryExists();
				AppClientInstrumentor.AppClientMessages.Error(ex);
			}
		}

		/// <summary>
		/// The state argument is unused because the lambda captures percentComplete and message.
		/// </summary>
		private void ReportProgress(int percentComplete, string message)
		{
			syncContext.Send((state) => OnLoginWorkerProgressChanged(null, new ProgressChangedEventArgs(percentComplete, message))
				, percentComplete);
		}

		private void OKButtonClick(object sender, EventArgs e)
		{
			progressBarAdv.Value = 0;
			progressBarAdv.Visible = true;

			// In LDAP mode, ConfigureLDAPDisplay has already disabled OK.
			if (!useLDAPLogon)
			{
				horizontalDlgControlPanel.OKButton.Enabled = false;
			}

			// The delegate's BeginInvoke runs the worker on a pool thread and calls
			// LoginCompleteCallback when it returns.
			DoWorkEventHandler worker = OnLoginWorkerDoWork;
			worker.BeginInvoke(this, new DoWorkEventArgs(null), LoginCompleteCallback, null);
		}

		private void CancelButtonClick(object sender, EventArgs e)
		{
			// Setting DialogResult closes the modal form. A running worker sees the flag only at
			// its next check.
			cancel = true;
			DialogResult = DialogResult.Cancel;
		}

		private void OnEditKeyDown(object sender, KeyEventArgs e)
		{
			// Enter acts as OK only while OK can be pressed: not while a logon is already running.
			if ((e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return) && horizontalDlgControlPanel.OKButton.Enabled)
			{
				// LostFocus has not fired for the box being typed in, so it is recorded here.
				if (usernameEdit.Focused)
					lastEditToLoseFocus = this.usernameEdit;
				else if (passwordEdit.Focused)
					lastEditToLoseFocus = this.passwordEdit;

				OKButtonClick(sender, e);
			}
		}

		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;

			downPoint = new Point(e.X, e.Y);
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (downPoint == Point.Empty)
				return;

			// The form moves by the offset between the current and pressed client points. For
			// example, a press at (10,10) and a move to (15,12) shift the form 5 right and 2 down.
			Location = new Point(Left + e.X - downPoint.X, Top + e.Y - downPoint.Y);
		}

		private void OnMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;

			downPoint = Point.Empty;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void LoginForm_Shown(object sender, EventArgs e)
		{
			// In LDAP mode the logon starts as soon as the form appears, without user input.
			if (useLDAPLogon)
			{
				OKButtonClick(this, null);
			}
		}

		private static void ShowNonReleaseDialog()
		{
			var v = ReflectionUtil.GetCallerAssemblyVersion();
			if (v.Revision != 0)
			{
				NonReleaseVersion dlg = new NonReleaseVersion();
				dlg.ShowDialog();
			}
		}
	}

	/// <summary>
	/// An invisible menu item bound to Shift+F1 that toggles help-panel locking on the main form.
	/// </summary>
	public class HiddenLockHelpPanelMenuItem : ToolStripMenuItem
	{
		public HiddenLockHelpPanelMenuItem()
			: base("Lock Help Panel")
		{
			ShortcutKeys = Keys.Shift | Keys.F1;
			Click += OnClick;
			Visible = false;
		}

		public void OnClick(object sender, EventArgs e)
		{
			PrivaLiaAppClient.MainForm.ToggleLockHelpPanels();
		}
	}
}
