using System;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using PrivaLia.WinFormCore;
using PrivaLia.Utility;
using PrivaLia.Utility.Tracing;

namespace PrivaLia.AppClient.UI.DiagnosticsPanel
{
	/// <summary>
	/// Summary description for DiagnosticsPanel.
	/// </summary>
	public class DiagnosticsPanel : System.Windows.Forms.Panel 
	{
		private Syncfusion.Windows.Forms.Tools.SplitContainerAdv splitContainerAdv;
		readonly PrivaLia.WinFormCore.BrowserPanel browserPanel = new BrowserPanel("Trace Information", false);
		private TraceTreeView traceTreeView;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// When the tree has more top-level nodes than this, the oldest are removed first; for
		/// example, with the default of 30, adding a 31st removes the node at index 0.
		/// </summary>
		int maxParentNodes = 30;
		#region MaxParentNodes Property
		/// <summary>
		/// Sets the maximum number of messages that we should view
		///  before purging. ie: purge oldest messages first
		/// </summary>
		public int MaxParentNodes
		{
			get 
			{ return maxParentNodes; }
			set 
			{ maxParentNodes = value; }
		}
		#endregion

		/// <summary>
		/// The trace panel
		/// </summary>
		public DiagnosticsPanel()
		{
			InitializeComponent();
			
			// These static events hold a reference to this panel until Dispose unsubscribes them.
			CVTracer.TraceEvent += OnTraceEvent;
			CVTracer.TraceMessageEvent += OnTraceMessageEvent;
			traceTreeView.SelectNodeEvent += OnSelectNode;

			browserPanel.LoadPage(string.Empty);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				CVTracer.TraceEvent -= OnTraceEvent;
				CVTracer.TraceMessageEvent -= OnTraceMessageEvent;
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			splitContainerAdv = new Syncfusion.Windows.Forms.Tools.SplitContainerAdv();
			((System.ComponentModel.ISupportInitialize)(splitContainerAdv)).BeginInit();
			splitContainerAdv.SuspendLayout();
			traceTreeView = new PrivaLia.AppClient.UI.DiagnosticsPanel.TraceTreeView();
			((System.ComponentModel.ISupportInitialize)(traceTreeView)).BeginInit();
			traceTreeView.SuspendLayout();
			SuspendLayout();
			// 
			// tableTreeView
			// 
			traceTreeView.Location = new System.Drawing.Point(3, 128);
			traceTreeView.Size = new System.Drawing.Size(250, 100);
			traceTreeView.Name = "tableTreeView";
			traceTreeView.TabIndex = 3;
			traceTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// browserPanel
			// 
			browserPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			browserPanel.Size = new System.Drawing.Size(219, 300);
			// 
			// splitContainerAdv
			// 
			splitContainerAdv.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			splitContainerAdv.Dock = System.Windows.Forms.DockStyle.Fill;
			splitContainerAdv.Location = new System.Drawing.Point(0, 0);
			splitContainerAdv.Orientation = System.Windows.Forms.Orientation.Vertical;
			splitContainerAdv.Name = "splitContainerAdv";
			splitContainerAdv.Panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																			   traceTreeView});
			splitContainerAdv.Panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
																			   browserPanel});
			splitContainerAdv.Size = new System.Drawing.Size(150, 100);
			splitContainerAdv.SplitterWidth = 2;
			splitContainerAdv.TabIndex = 0;
			splitContainerAdv.Text = "splitContainerAdv";
			((System.ComponentModel.ISupportInitialize)(splitContainerAdv)).EndInit();
			splitContainerAdv.ResumeLayout(false);
			Controls.Add(splitContainerAdv);
			splitContainerAdv.SplitterDistance = 500;
			ResumeLayout(false);
		}
		#endregion

		#region OnTraceEvent
		/// <summary>
		/// Handler for Trace Event. A trace event is invoked for adding something to the trace panel.
		/// </summary>
		/// <param name="sender">the object that calls to add to the trace panel</param>
		/// <param name="e"></param>
		[DebuggerStepThrough]
		public void OnTraceEvent(object sender, TraceEventArgs e)
		{
			try
			{
				// Events whose names start with FormElement or FieldCalculated are dropped before
				// any formatting work, case-insensitively.
				if ((e.ObjectType == TraceObject.Event))
				{
					if (StringEval.StartsWithNoCase(e.Name, "FormElement") || StringEval.StartsWithNoCase(e.Name, "FieldCalculated"))
					{
						return;
					}
				}
				StringBuilder nodeText = new StringBuilder();
				nodeText.AppendFormat("{0} ({1}): {2} {3}",
					e.ObjectType,
					e.EventType,
					e.Name,
					e.Message);
				if (e.EventType == TraceEventLocation.Exit)
				{
					// ElapsedTime is in ticks, and a tick is 100 ns, so 25,000 ticks is shown as
					// 2.5 ms.
					nodeText.AppendFormat(" ({0} ms)", TimeSpan.FromTicks(e.ElapsedTime).TotalMilliseconds);
				}
				// The context text is produced on the raising thread, and only strings are passed
				// across to the UI thread.
				string contextOutput = (e.DataContext != null)
                    ? e.DataContext.TraceOutput(TraceDetailLevel.Logged)
					: string.Empty;
				// Trace events can arrive from any thread, and tree controls must be changed on
				// the thread that created them, so the call is marshalled with a blocking Invoke.
				if (InvokeRequired)
				{
					AddNodeDelegate del = AddNode;
					Invoke(del,
						new object[] { nodeText.ToString(), e.Depth, e.EventType, contextOutput, e.ObjectType });
				}
				else
				{
					AddNode(nodeText.ToString(), e.Depth, e.EventType, contextOutput, e.ObjectType);
				}
			}
			catch (System.Exception)
			{
				// trace panel may throw exceptions if controls are out of sync
				// the exception is ignored
			}
		}
		#endregion

		#region OnTraceMessageEvent
		/// <summary>
		/// Handler for Trace Event. A trace event is invoked for adding something to the trace panel.
		/// </summary>
		/// <param name="sender">the object that calls to add to the trace panel</param>
		/// <param name="e"></param>
		[DebuggerStepThrough]
		private void OnTraceMessageEvent(object sender, TraceMessageArgs e)
		{
			try
			{
				if (InvokeRequired)
				{
					Action<string> del = AddMessageNode;
					// Invoke blocks the tracing thread until the UI thread has added the node.
					Invoke(del, new object[] { e.Message });
				}
				else
				{
					AddMessageNode(e.Message);
				}
			}
			catch (System.Exception)
			{
				// trace panel may throw exceptions if controls are out of sync
				// the exception is ignored
			}
		}
		#endregion
      	
         #region AddNodeDelegate
        private delegate void AddNodeDelegate(string text,
			int depth,
			TraceEventLocation traceEventType,
			string contextOutput,
			TraceObject traceObject);
		#endregion

		#region AddNode

		#region AddNode Overloads
		/// <summary>
		/// Add a parent or child node denoting an enter or exit event
		/// </summary>
		/// <param name="text"></param>
		/// <param name="depth"></param>
		/// <param name="traceEventType"></param>
		/// <param name="contextOutput"></param>
		/// <param name="traceObject"></param>
		public void AddNode(string text,
			int depth,
			TraceEventLocation traceEventType,
			string contextOutput,
			TraceObject traceObject)
		{
			TreeNodeTrace node = traceTreeView.AddNode(text,
                depth,
                traceEventType,
                contextOutput,
                traceObject);

			// When a Block node is added, its nearest Calculation ancestor is marked green.
			if ((node != null) && (node.TraceObject == TraceObject.Block))
			{
				Syncfusion.Windows.Forms.Tools.TreeNodeAdv parent = traceTreeView.GetParentNodeByType(node.Parent as TreeNodeTrace, TraceObject.Calculation);
				if (parent != null)
				{
					parent.TextColor = Color.Green;
				}
			}
			// A while loop rather than a single removal trims the tree correctly even if
			// MaxParentNodes has been lowered.
			while (traceTreeView.Nodes.Count > maxParentNodes)
			{
				traceTreeView.Nodes.RemoveAt(0);
			}
		}
		#endregion

		#region AddMessageNode Method
		/// <summary>
		/// Add a message node
		/// </summary>
		/// <param name="text"></param>
		public void AddMessageNode(string text)
		{
			traceTreeView.AddMessageNode(text);
		
			while (traceTreeView.Nodes.Count > maxParentNodes)
			{
				traceTreeView.Nodes.RemoveAt(0);
			}
		}
		#endregion

		#region SetDocking Method
		/// <summary>
		/// This method is used to set the control's docking properties and docking
		/// manager on the form containing this control.  Use this method instead of the
		/// appropritate Controls, Parent to initialize this control.
		/// </summary>
		public void SetDocking(Syncfusion.Windows.Forms.Tools.DockingManager dockingManager, Form parent)
		{
			// The dock position and size come from the help panel settings in UISettings.
			dockingManager.DockControl(this,
				parent,
				PrivaLiaAppClient.UISettings.HelpPanelAnchorStyle,
                PrivaLiaAppClient.UISettings.HelpPanelSize
            );

			dockingManager.SetAutoHideButtonVisibility(this, true);
			dockingManager.SetAutoHideMode(this, false);
		}
		#endregion
		#endregion

        #region OnSelectNode Method
      
		void OnSelectNode(object sender, EventArgs e)
		{
			if (sender is TreeNodeTrace)
			{
				TreeNodeTrace node = (TreeNodeTrace) sender;

				StringBuilder output = new StringBuilder();

				// Node text and context are HTML-escaped before being placed into the page markup,
				// so trace content cannot alter the page.
				string text = StringUtil.EncodeHtmlEscapeCharacters(node.Text);

				output.Append("<table class='main' cellpadding='0' cellspacing='0'><tr><td valign='bottom' class='Title'>");
				output.Append("<div class='TitleTextSmall'>Trace Event Summary</div>");

				output.Append("</td></tr>");
				output.Append("<tr><td valign='top' class='Content'><div class='ContentTextBlack'>");
				output.Append(string.Format("<span style=\"font-weight: bold; color:black; font-size: 11px;\">{0}</span><br><br>", text));

				if (!string.IsNullOrEmpty(node.ContextOutput))
				{
					output.Append(StringUtil.EncodeHtmlEscapeCharacters(node.ContextOutput));
					output.Append("<br><br>");
				}

				output.Append("</div></td></tr></table>");
				browserPanel.LoadPage(output.ToString());
			}
		}
		#endregion
	}
}
