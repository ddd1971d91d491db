using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.WinFormCore.TreeView;
using PrivaLia.Utility.Tracing;
using Syncfusion.Drawing;
using Syncfusion.Windows.Forms.Tools;


namespace PrivaLia.AppClient.UI.DiagnosticsPanel
{
    /// <summary>
    /// TreeView that displays the trace events
    /// </summary>
    public class TraceTreeView : TreeViewCV
    {
        #region Events

        /// <summary>
        /// Fires when a node is selected in the tree view
        /// </summary>
        public event EventHandler SelectNodeEvent;

        #endregion

        #region Constructors & Destructors
        /// <summary>
        /// Constructs a new tree view
        /// </summary>
        /// <param name="container">The container for this control</param>
        public TraceTreeView(IContainer container) : this()
        {
            // Registers with the designer container so the tree is disposed along with it.
            container.Add(this);
        }

        /// <summary>
        /// Constructs a new tree view
        /// </summary>
        public TraceTreeView()
        {
            // Required for Windows Forms Designer support
            InitializeComponent();

            SelectedNodeBackground = new BrushInfo(SystemColors.Highlight);

            AfterSelect += OnAfterSelect;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Selects the root node of the tree
        /// </summary>
        public void SelectTopNode()
        {
            if (this.Nodes.Count > 0)
                this.SelectedNode = Nodes[0];
        }

        /// <summary>
        /// Gets the last node in the tree. 
        /// </summary>
        public TreeNodeAdv GetLastNode()
        {
            return GetLastNode(this.Nodes);
        }

        /// <summary>
        /// For the name collection gets the last node. 
        /// </summary>
        public TreeNodeAdv GetLastNode(TreeNodeAdvCollection nodes)
        {
            if (nodes.Count <= 0)
                return null;

            return nodes[nodes.Count - 1];
        }

        /// <summary>
        /// Gets the node, or its nearest parent, that holds the given trace object
        /// </summary>
        public TreeNodeAdv GetParentNodeByType(TreeNodeTrace parentNode, TraceObject parentTraceObject)
        {

            // Walks up from parentNode through its ancestors to the first one whose TraceObject is
            // the given object. Returns null at the root, or when a parent is not a TreeNodeTrace.
            if (parentNode != null)
            {
                if (parentNode.TraceObject == parentTraceObject)
                    return parentNode;

                return GetParentNodeByType(parentNode.Parent as TreeNodeTrace, parentTraceObject);

            }

            return null;
        }

        /// <summary>
        /// Adds a node to the tree as a child of the last entered node
        /// </summary>
        public TreeNodeTrace AddNode(string text, int depth, TraceEventLocation traceEventType, string contextOutput, TraceObject traceObject)
        {
            // An Entry at depth 0 or less starts a new root node marked as a start event.
            if (depth <= 0 && traceEventType == TraceEventLocation.Entry)
            {
                TreeNodeTrace node = new TreeNodeTrace(text, true) { ContextOutput = contextOutput, TraceObject = traceObject, IsStartEvent = true };

                this.Nodes.Add(node);

                return node;
            }

            // This is a hack
            if (traceEventType == TraceEventLocation.Return && depth > 0)
                depth += 1;

            TreeNodeAdvCollection currentNodes = this.Nodes;
            TreeNodeAdv lastNode = GetLastNode();

            // Each pass follows the last node of the current level. Example: depth 2 adds under
            // the last child of the last root. Depth 0 for a non-Entry event skips the loop and
            // adds under the last root.
            for (int i = 0; i < depth; ++i)
            {
                lastNode = GetLastNode(currentNodes);

                if (lastNode == null)
                    break;

                currentNodes = lastNode.Nodes;
            }

            if (lastNode != null)
            {
                TreeNodeTrace node = new TreeNodeTrace(text) { ContextOutput = contextOutput, TraceObject = traceObject };

                lastNode.Nodes.Add(node);

                return node;
            }

            // Reached when the tree is empty, or when it is not as deep as requested. Nothing is
            // added.
            return null;
        }

        /// <summary>
        /// Adds a message node as a child of the last start event type node
        /// </summary>
        public TreeNodeTrace AddMessageNode(string text)
        {
            TreeNodeTrace node = new TreeNodeTrace(text, false);

            // Finds the deepest, most recent start event. With none in the tree, the message
            // becomes a root node.
            TreeNodeTrace lastStartEventNode = GetLastStartEventNode(this.Nodes);

            if (lastStartEventNode != null)
                lastStartEventNode.Nodes.Add(node);
            else
                this.Nodes.Add(node);

            return node;
        }

        /// <summary>
        /// For a tree node collection gets the last start event type node
        /// </summary>
        private TreeNodeTrace GetLastStartEventNode(TreeNodeAdvCollection nodes)
        {
            // Every node in the collection must be a TreeNodeTrace, or the cast below throws.
            if (nodes == null)
                return null;
            
            TreeNodeTrace lastStartEventNode = null;

            // Scans from the end. Only the last start-event node at each level is searched. If
            // none of its children is a start event, that node itself is returned.
            for (int i = nodes.Count - 1; i >= 0; --i)
            {
                if (((TreeNodeTrace)nodes[i]).IsStartEvent)
                {
                    if (!nodes[i].HasChildren)
                        return (TreeNodeTrace)nodes[i];
                    else
                    {
                        lastStartEventNode = (TreeNodeTrace)nodes[i];

                        TreeNodeTrace node = GetLastStartEventNode(lastStartEventNode.Nodes);

                        if (node != null)
                            return node;
                        else
                            return lastStartEventNode;
                    }
                }
            }

            return null;
        }

        #endregion

        #region Private Methods
        private void OnAfterSelect(object sender, EventArgs e)
        {
            // The selected node is passed as the sender, not the tree.
            if (this.SelectedNode != null)
                if (SelectNodeEvent != null)
                    SelectNodeEvent(SelectedNode, EventArgs.Empty);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

    }
}
