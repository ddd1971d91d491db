/*
 * Lists the logging listeners set up for the desktop client product in a tree and lets the user
 * edit the selected listener's settings in a property grid, then apply them. Construction builds
 * the controls, changes which buttons show, then looks up the LoggingSpec through the engine's app
 * object provider and keeps its first trace source in traceSourceSettings. Each listener of that
 * source becomes a child of a "Listeners" root node, with its settings object stored in Tag.
 * Clicking a node hands that same object to the property grid, so edits change it in place. The
 * Update Settings button rebuilds the event sources from it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.Utility;
using PrivaLia.Utility.Instrumentation;
using PrivaLia.WinFormCore;
using PrivaLia.WinFormCore.TreeView;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppEngine.Runtime.API;
using PrivaLia.AppSpec.Instrumentation;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppClient.UI
{
	/// <summary>
	/// Summary description for LoggingConfigControl.
	/// </summary>
	public class LoggingConfigControl : UserControl
	{
		// required designer variable
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// First source of the desktop client's LoggingSpec; it stays null when the spec is missing
		/// or has no sources, and then no listener nodes are added.
		/// </summary>
		private TraceSourceSettings traceSourceSettings;
        private Syncfusion.Windows.Forms.Tools.SplitContainerAdv splitContainerAdv;
        private TreeViewCV treeView;
        private System.Windows.Forms.PropertyGrid propertyGrid;
        private HorizontalDlgControlPanel controlPanel;

		/// <summary>
		/// The logging configuration control constructor
		/// </summary>
		public LoggingConfigControl()
		{
			// The order matters: InitializeControlPanel uses controlPanel and InitializeTreeNodes
			// adds to treeView, and InitializeComponent creates both.
			InitializeComponent();
			InitializeControlPanel();
			InitializeTreeNodes();
		}

		#region InitializeControlPanel and ControlPanel event handling methods

		/// <summary>
		/// Method that initializes the button configuration on the control panel
		/// </summary>
		private void InitializeControlPanel()
		{
			// clear unneeded buttons
			controlPanel.OKButton.Visible = false;
			controlPanel.CancelButton.Visible = false;
			controlPanel.ApplyButton.Visible = false;
            controlPanel.HelpButton.Visible = false;
            // Refresh is the only button left visible; it is widened so the longer "Update
            // Settings" text fits.
            controlPanel.RefreshButton.Visible = true;
            controlPanel.RefreshButton.Size = new System.Drawing.Size(100, 23);
            controlPanel.RefreshButton.Text = "Update Settings";

			// handle the refresh button
			controlPanel.RefreshButton.Click += OnRefreshButtonClick;
		}

		private void OnRefreshButtonClick(object sender, EventArgs e)
		{
            // Wraps the one kept source in a new collection, builds trace sources under the
            // desktop client product name, and reinitializes EventManager with them, so edits made
            // in the property grid take effect.
            EventManager.Initialize(LoggingFactory.CreateSources(new
                System.Collections.ObjectModel.Collection<TraceSourceSettings>() { traceSourceSettings },
				PrivaLiaProduct.DesktopClient.ToString()));
        }
		#endregion

        #region InitializeTreeNodes
		/// <summary>
		/// Initializes the tree nodes
		/// </summary>
		private void InitializeTreeNodes()
		{
			Syncfusion.Windows.Forms.Tools.TreeNodeAdv parentNode =
				new Syncfusion.Windows.Forms.Tools.TreeNodeAdv("Listeners");
			treeView.Nodes.Add(parentNode);

			IAppObjectProvider provider = CVEngine.Instance.GetAppObjectProvider();
			LoggingSpec logSpec = provider.Find<LoggingSpec>(PrivaLiaProduct.DesktopClient.ToString());
	
			if ((logSpec != null) && (logSpec.Sources.Count > 0))
			{
				// Only index 0 is used, even when the spec lists several sources.
				traceSourceSettings = logSpec.Sources[0];

				AddListenerNodes(parentNode);
				// Expanded so the listener nodes show without a click.
				parentNode.ExpandAll();
			}
		}

		#region AddListeners Nodes Method
		/// <summary>
		/// Adds one child node per listener, labelled with its Name and tagged with its settings
		/// object; nothing is added when the source or its listener list is null or empty.
		/// </summary>
		private void AddListenerNodes(Syncfusion.Windows.Forms.Tools.TreeNodeAdv parentNode)
		{
			if (traceSourceSettings != null)
			{
				System.Collections.ObjectModel.Collection<TraceListenerSettings> Listeners = null;

				Listeners = traceSourceSettings.Listeners;

				if ((Listeners != null) && (Listeners.Count > 0))
					{
				  	
                        Syncfusion.Windows.Forms.Tools.TreeNodeAdv parent;

						foreach (TraceListenerSettings ls in Listeners)
						{
							parent = new Syncfusion.Windows.Forms.Tools.TreeNodeAdv(ls.Name);
							parent.Tag = ls;
							parentNode.Nodes.Add(parent);
						}
					}
			}
		}
		#endregion

		#region Event Handling Methods
		/// <summary>
		/// Any selection without a TraceListenerSettings tag, such as the Listeners root, clears
		/// the grid so that it never keeps showing the previous listener.
		/// </summary>
		private void OnTreeViewClick(object sender, EventArgs e)
		{
			if (treeView.SelectedNode != null && treeView.SelectedNode.Tag != null)
			{
				TraceListenerSettings listenerSettings = treeView.SelectedNode.Tag as TraceListenerSettings;
				if (listenerSettings != null)
				{
					propertyGrid.SelectedObject = listenerSettings;
				}
				else
					propertyGrid.SelectedObject = null;
			}
			else
				propertyGrid.SelectedObject = null;
		}
		#endregion
        #endregion InitializeTreeNodes

		#region Dispose Method
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Code Auto-generated by Windows Control Designer
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            Syncfusion.Windows.Forms.Tools.TreeNodeAdvStyleInfo treeNodeAdvStyle1 = new Syncfusion.Windows.Forms.Tools.TreeNodeAdvStyleInfo();
            this.treeView = new PrivaLia.WinFormCore.TreeView.TreeViewCV(this.components);
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.splitContainerAdv = new Syncfusion.Windows.Forms.Tools.SplitContainerAdv();
            this.controlPanel = new PrivaLia.WinFormCore.HorizontalDlgControlPanel();
            ((System.ComponentModel.ISupportInitialize)(this.treeView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerAdv)).BeginInit();
            this.splitContainerAdv.Panel1.SuspendLayout();
            this.splitContainerAdv.Panel2.SuspendLayout();
            this.splitContainerAdv.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.AccelerateScrolling = Syncfusion.Windows.Forms.AccelerateScrollingBehavior.VerticalAndHorizontal;
            treeNodeAdvStyle1.EnsureDefaultOptionedChild = true;
            this.treeView.BaseStylePairs.AddRange(new Syncfusion.Windows.Forms.Tools.StyleNamePair[] {
            new Syncfusion.Windows.Forms.Tools.StyleNamePair("Standard", treeNodeAdvStyle1)});
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.HelpTextControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeView.HelpTextControl.Location = new System.Drawing.Point(0, 0);
            this.treeView.HelpTextControl.Name = "helpText";
            this.treeView.HelpTextControl.Size = new System.Drawing.Size(49, 15);
            this.treeView.HelpTextControl.TabIndex = 0;
            this.treeView.HelpTextControl.Text = "help text";
            this.treeView.Location = new System.Drawing.Point(0, 0);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(123, 214);
            this.treeView.TabIndex = 3;
            this.treeView.ToolTipControl.BackColor = System.Drawing.SystemColors.Info;
            this.treeView.ToolTipControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeView.ToolTipControl.Location = new System.Drawing.Point(0, 0);
            this.treeView.ToolTipControl.Name = "toolTip";
            this.treeView.ToolTipControl.Size = new System.Drawing.Size(41, 15);
            this.treeView.ToolTipControl.TabIndex = 1;
            this.treeView.ToolTipControl.Text = "toolTip";
            this.treeView.Click += new System.EventHandler(this.OnTreeViewClick);
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.propertyGrid.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new System.Drawing.Size(123, 214);
            this.propertyGrid.TabIndex = 0;
            // 
            // splitContainerAdv
            // 
            this.splitContainerAdv.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainerAdv.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainerAdv.Location = new System.Drawing.Point(0, 0);
            this.splitContainerAdv.Name = "splitContainerAdv";
            // 
            // splitContainerAdv.Panel1
            // 
            this.splitContainerAdv.Panel1.Controls.Add(this.treeView);
            // 
            // splitContainerAdv.Panel2
            // 
            this.splitContainerAdv.Panel2.Controls.Add(this.propertyGrid);
            this.splitContainerAdv.Size = new System.Drawing.Size(252, 216);
            this.splitContainerAdv.SplitterDistance = 125;
            this.splitContainerAdv.SplitterWidth = 2;
            this.splitContainerAdv.TabIndex = 0;
            this.splitContainerAdv.Text = "splitContainerAdv";
            // 
            // controlPanel
            // 
            this.controlPanel.BackColor = System.Drawing.Color.Transparent;
            this.controlPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.controlPanel.Location = new System.Drawing.Point(0, 215);
            this.controlPanel.Name = "controlPanel";
            this.controlPanel.Size = new System.Drawing.Size(252, 32);
            this.controlPanel.TabIndex = 4;
            // 
            // LoggingConfigControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.controlPanel);
            this.Controls.Add(this.splitContainerAdv);
            this.Name = "LoggingConfigControl";
            this.Size = new System.Drawing.Size(252, 247);
            ((System.ComponentModel.ISupportInitialize)(this.treeView)).EndInit();
            this.splitContainerAdv.Panel1.ResumeLayout(false);
            this.splitContainerAdv.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerAdv)).EndInit();
            this.splitContainerAdv.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
