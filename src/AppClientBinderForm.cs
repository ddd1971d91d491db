/*
 * MDI container that hosts BinderPanel children and hands tab management to an
 * AppClientBinderTabbedManager attached after construction. When that manager is marked NewWindow,
 * the first Shown event loads the binder whose record id, sheet and context were stored by
 * SetBinderInNewWindowSpecifics. Those calls must therefore come before the form is shown. Only
 * the constructor that restores saved form properties listens for activation. On activation it
 * retitles the form after the active binder and raises ApplicationItemStatusEvent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using PrivaLia.AppClient.Controllers;
using PrivaLia.AppClient.Instrumentation;
using PrivaLia.AppUIWinForm;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Commands;
using PrivaLia.AppUICommon.EventArgs;
using PrivaLia.Application;
using PrivaLia.DB.Core;
using PrivaLia.DB.Query;
using PrivaLia.EventArguments;
using PrivaLia.Utility;
using PrivaLia.Debug;
using PrivaLia.WinFormCore;

namespace PrivaLia.AppClient
{
	/// <summary>
	/// MDI container form that hosts binder panels.
	/// </summary>
	public class AppClientBinderForm : Form
	{
		private Container components;
		/// <summary>
		/// Null until AttachBinderTabbedManager runs, and OnShown checks for that before loading.
		/// </summary>
		private AppClientBinderTabbedManager binderTabbedManager;
		private bool stayOnTop;
		// these are used if we are opening up a binder in a new window from opening a 
		// file from the desktop.
		private long recordId;
		private string selectedSheet;
		private DataSetCV initialContext;

		public event ApplicationItemStatusEventHandler ApplicationItemStatusEvent;

		#region Properties

		public AppClientBinderTabbedManager BinderTabbedManager
		{
			get { return binderTabbedManager; }
		}

		public bool StayOnTop
		{
			get { return stayOnTop; }
		}

		#endregion

		#region Constructors

		public AppClientBinderForm(bool stayOnTop)
		{
			InitializeComponent();
			// Default size, used when there are no saved form properties to restore.
			this.Size = new Size( 800, 600 );
			InitializeForm( stayOnTop );
		}

		/// <summary>
		/// Restores a saved size, window state and location. The location is honoured because
		/// StartPosition is Manual. Only this constructor hooks the activation handlers.
		/// </summary>
		public AppClientBinderForm(bool stayOnTop, FormProperties formProperties)
		{
			InitializeComponent();
			this.Size = formProperties.Size;
			this.StartPosition = FormStartPosition.Manual;
			this.WindowState = formProperties.WindowState;
			this.ControlBox = false;
			this.FormBorderStyle = FormBorderStyle.Sizable;
			InitializeForm( stayOnTop );
			this.Location = formProperties.Location;
			this.MdiChildActivate += OnFormActivated;
			this.Activated += OnFormActivated;
		}

		private void InitializeForm(bool stayOnTop)
		{
			this.IsMdiContainer = true;
			this.ShowInTaskbar = false;
			this.stayOnTop = stayOnTop;
			if( stayOnTop )
			{
				// this will keep the form from going behind the skin
				this.Owner = PrivaLiaAppClient.MainForm;
			}
			this.AllowDrop = true;
			Shown += OnShown;
		}

		/// <summary>
		/// OnShown reads these values once, so call this before the form is first shown.
		/// </summary>
		public void SetBinderInNewWindowSpecifics(long recordId, string selectedSheet, DataSetCV contextDS)
		{
			this.recordId = recordId;
			this.selectedSheet = selectedSheet;
			this.initialContext = contextDS;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// allows us to return the current binder form
		/// </summary>
		/// <returns></returns>
		public SheetBase GetActiveSheet()
		{
			// Null when no child is active or the active child is not a BinderPanel.
			if( this.ActiveMdiChild != null && this.ActiveMdiChild is BinderPanel )
			{
				return ((BinderPanel)ActiveMdiChild).CurrentSheet;
			}
			return null;
		}

		/// <summary>
		/// Stores the manager and binds it to this MDI container. Call it before Show so that
		/// OnShown can load a new-window binder.
		/// </summary>
		public void AttachBinderTabbedManager(AppClientBinderTabbedManager binderTabbedManager)
		{
			this.binderTabbedManager = binderTabbedManager;
			BinderTabbedManager.AttachToMdiContainer( this );
		}

		#endregion

		#region Event Handlers

		private void OnShown(object sender, EventArgs e)
		{
			// Nothing loads unless a manager is attached and flagged NewWindow.
			if( binderTabbedManager != null && binderTabbedManager.NewWindow )
			{
				using (new WaitCursorCV())
				{
					// opening a binder in this new window, therefore we need to get the namgement status
					binderTabbedManager.LoadBinder(recordId, selectedSheet, initialContext);
				}
			}
		}

		/// <summary>
		/// Returns at once when there are no subscribers, so the title is also left unchanged in
		/// that case.
		/// </summary>
		private void OnFormActivated(object sender, EventArgs e)
		{
			if (ApplicationItemStatusEvent != null)
			{
				if (ActiveMdiChild != null && ActiveMdiChild is BinderPanel)
				{
					BinderPanel binderPanel = ActiveMdiChild as BinderPanel;
					if (binderPanel != null)
					{
						// set the text
						Text = string.Format("{0} ({1})", binderPanel.Binder.CVBinder.Name,
							binderPanel.CurrentSheet);
						// notify clients
						if (ApplicationItemStatusEvent != null)
						{
							// Activation only brings a binder to the front, so listeners get
							// BinderManagementStatus.Unchanged and the panel's binder.
							ApplicationItemStatusEvent(this,
								new ApplicationItemStatusEventArgs(BinderManagementStatus.Unchanged,
									binderPanel.Binder.CVBinder));
						}
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are freed only on explicit disposal, not from the finalizer path.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new Container();
			this.Text = "AppClientBinderForm";
		}
		#endregion
	}
}
