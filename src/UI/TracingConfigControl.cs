/*
 * Shows the shared tracing configuration as a tree beside a property grid. The tree holds a root
 * node for the configuration object, a "Filters" branch and a "Triggers" branch, each with one
 * child per TraceObject value, and the configured items under those children. A left click puts
 * the node's Tag into the property grid for editing. A right click builds a context menu from the
 * Tag's type and from which branch the node sits in. Add and Remove change the configuration and
 * then rebuild the whole tree, so no node survives an edit. The branch is found only by the
 * heading node's text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using PrivaLia.Utility;
using PrivaLia.Utility.Tracing;

namespace PrivaLia.AppClient.UI
{
  /// <summary>
  /// TracingConfigControl manages Tracing Configuration.
  /// </summary>
  public partial class TracingConfigControl : UserControl
  {
    // The private members.
    private TraceConfiguration configuration;

    /// <summary>
    /// The default constructor.
    /// </summary>
    public TracingConfigControl()
    {
      // Initialize other properties.
      this.configuration = CVTracer.Configuration;

      // Do the initialization.
      this.InitializeComponent();
      // Must follow InitializeComponent, because treeView is created there.
      this.InitializeTreeNodes();
      
      this.treeView.MouseUp += new MouseEventHandler(OnTreeViewMouseUp);
    }

    /// <summary>
    /// Reloads the Configuration. This will remove all tree nodes and re-create them.
    /// </summary>
    private void ReloadConfiguration()
    {
      // Re-reads the shared configuration only when none is held. Otherwise the same object is
      // kept and only the nodes are rebuilt from it.
      if ( this.configuration == null )
      {
        configuration = CVTracer.Configuration;
      }
      // Clearing first stops every rebuild from appending a second copy of all branches.
      this.treeView.Nodes.Clear();
      this.InitializeTreeNodes();
    }

    /// <summary>
    /// Handles MouseUp in the TreeView. If the user has right-clicked and selected a node, show the context menu.
    /// </summary>
    /// <param name="sender">The parent object of the event.</param>
    /// <param name="e">The mouse activity object.</param>
    private void OnTreeViewMouseUp( object sender, MouseEventArgs e )
    {
      // Acts on the node that is currently selected. If nothing is selected, no menu appears.
      if ( e.Button == MouseButtons.Right && this.treeView.SelectedNode != null )
      {
        ContextMenu contextMenu = null;

        // Item nodes get Add and Remove, and per-type nodes get Add only. The root and the two
        // headings have other or null tags, so they get no menu.
        if ( this.treeView.SelectedNode.Tag is TraceItem )
        {
         contextMenu = GetContextMenuForTraceItemNode( ( TraceItem )this.treeView.SelectedNode.Tag );
        }
        else if ( this.treeView.SelectedNode.Tag is TraceObject )
        {
         contextMenu = GetContextMenuForTraceItemParentNode( ( TraceObject ) this.treeView.SelectedNode.Tag );
        }
        if (contextMenu != null)
        {
          contextMenu.Show( this, new Point( e.X, e.Y ) );
        }
      }
    }

    /// <summary>
    /// Get the ContextMenu for the Tracing node command for a trace item. The following
    /// commands will be generated: Add, Remove
    /// </summary>
    /// <param name="ti">The trace item</param>
    /// <returns>The context menu</returns>
    private ContextMenu GetContextMenuForTraceItemNode( TraceItem ti )
    {
      ContextMenu result = new ContextMenu(  );

      // Identify the parent node that holds this node
      string parentTraceType = GetParentTraceType(this.treeView.SelectedNode);
      // The Add entry appears only when some ancestor is a Filters or Triggers heading, for
      // example "Add Misc Filter".
      if (!string.IsNullOrEmpty(parentTraceType))
      {
        // Add the Add command
        result.MenuItems.Add( new MenuItem( string.Format( "Add {0} {1}", ti.ObjectType, parentTraceType ),
                                            new EventHandler( this.OnAddTraceItem ) ) );
      }

      // Add the remove command
      result.MenuItems.Add( new MenuItem( string.Format( "Remove {0}", ti.FullName ),
                                            new EventHandler( this.OnRemoveTraceItem ) ) );

      return result;
    }

    /// <summary>
    /// Get the context menu for the Tracing node for a parent item node. The following commands
    /// will be generated: Add.
    /// </summary>
    /// <param name="to">The trace object</param>
    /// <returns>The context menu for this trace object</returns>
    private ContextMenu GetContextMenuForTraceItemParentNode( TraceObject to )
    {
      // Identify the parent node that holds this node
      string parentTraceType = GetParentTraceType(this.treeView.SelectedNode );
      if (!string.IsNullOrEmpty( parentTraceType ))
      {
        // Returning null here tells OnTreeViewMouseUp to show nothing.
        return new ContextMenu(  ) { 
            MenuItems = {
                    new MenuItem(string.Format("Add {0} {1}", to, parentTraceType), 
                                          new EventHandler(OnAddTraceItem))} };
      }
      return null;
    }

    /// <summary>
    /// Handles commands to remove trace items.
    /// </summary>
    /// <param name="sender">The object that generated the event.</param>
    /// <param name="args">The event arguments.</param>
    private void OnRemoveTraceItem( object sender, EventArgs args )
    {
      TraceItem item = null;


      // Reads the selection at click time. Any Tag other than a trace item removes nothing, but
      // the tree is still rebuilt.
      if ( this.treeView.SelectedNode.Tag is TraceItem )
      {
        item = ( TraceItem ) this.treeView.SelectedNode.Tag;

        if ( item is TraceFilterItem )
        {
          // Filters are identified by location, object type and name, while triggers use only
          // object type and name.
          this.configuration.RemoveFilter( item.Location, item.ObjectType, item.FullName );
        }
        else if ( item is TraceTriggerItem )
        {
          this.configuration.RemoveTrigger( item.ObjectType, item.FullName );
        }
      }

      // Reload the Configuration as we've removed something.
      this.ReloadConfiguration();
    }

    /// <summary>
    /// Adds a Trace Item. This is handled by the context menu's events.
    /// </summary>
    /// <param name="sender">The object that generated the event.</param>
    /// <param name="args">The event arguments.</param>
    private void OnAddTraceItem( object sender, EventArgs args )
    {
      // Identify the parent node that holds this node
      string parentTraceType = GetParentTraceType(this.treeView.SelectedNode );
      if (!string.IsNullOrEmpty( parentTraceType ))
      {
        // Misc is the fallback used when the selected node's Tag is neither an item nor a
        // TraceObject.
        TraceObject traceObject = TraceObject.Misc;

        if( this.treeView.SelectedNode.Tag is TraceItem )
        {
          traceObject = ( ( TraceItem ) this.treeView.SelectedNode.Tag ).ObjectType;
        }
        else if( this.treeView.SelectedNode.Tag is TraceObject )
        {
          traceObject = ( TraceObject ) this.treeView.SelectedNode.Tag;
        }

        // Compares against the singular words returned by GetParentTraceType, not against the
        // plural heading texts.
        if ( string.Equals( parentTraceType, "Filter", StringComparison.OrdinalIgnoreCase ) )
        {
          // This is a filter!
          TraceFilterItem newItem = new TraceFilterItem();
          newItem.ObjectType = traceObject;
          // The placeholder name is meant to be replaced through the property grid once the
          // rebuilt tree shows the new node.
          newItem.FullName = "<Enter Name>";
          newItem.Location = TraceEventLocation.Both;

          this.configuration.AddFilter( newItem );
        }
        else if ( string.Equals( parentTraceType, "Trigger", StringComparison.OrdinalIgnoreCase ) )
        {
          // This is a trigger
          TraceTriggerItem newItem = new TraceTriggerItem(  );
          newItem.ObjectType = traceObject;
          newItem.FullName = "<Enter Name>";

          this.configuration.AddTrigger( newItem );
        }
      }

      // Reload the configuration as we've added a new item
      this.ReloadConfiguration(  );
    }

    /// <summary>
    /// Gets the Trace Type (Filter or Trigger) from its parent node.
    /// </summary>
    /// <param name="node">The node</param>
    /// <returns>The Trace Type String (Filter or Trigger)</returns>
    private string GetParentTraceType( Syncfusion.Windows.Forms.Tools.TreeNodeAdv node )
    {
      // Walks up through Parent one level at a time. Running out of parents gives the empty
      // string, which every caller treats as "no Add command". A node under "Misc Filters" climbs
      // past that text, which is not an exact match, until it reaches "Filters" and returns
      // "Filter".
      if ( node != null )
      {
        if (string.Equals(node.Text, "Filters", StringComparison.OrdinalIgnoreCase))
        {
          return "Filter";
        }
        else if (string.Equals(node.Text, "Triggers", StringComparison.OrdinalIgnoreCase))
        {
          return "Trigger";
        }

        return GetParentTraceType(node.Parent);
      }
      return String.Empty;
    }

    /// <summary>
    /// Configure the treeView.
    /// </summary>
    private void InitializeTreeNodes()
    {
      // Create all tree nodes from the configuration.
      Syncfusion.Windows.Forms.Tools.TreeNodeAdv configuration = new Syncfusion.Windows.Forms.Tools.TreeNodeAdv( "Configuration" );
      // Tagging the root with the configuration lets a click on it show the whole configuration in
      // the grid.
      configuration.Tag = this.configuration;
      this.treeView.Nodes.Add( configuration );

      // The headings carry no Tag. Their text alone identifies the branch for GetParentTraceType,
      // so renaming them removes the Add commands.
      Syncfusion.Windows.Forms.Tools.TreeNodeAdv filters = new Syncfusion.Windows.Forms.Tools.TreeNodeAdv("Filters");
      this.treeView.Nodes.Add(filters);
      Syncfusion.Windows.Forms.Tools.TreeNodeAdv triggers = new Syncfusion.Windows.Forms.Tools.TreeNodeAdv("Triggers");
      this.treeView.Nodes.Add(triggers);

      // Add support for managing Trace Level filtering
      Array traceObjects = Enum.GetValues( typeof( TraceObject ) );
      foreach ( TraceObject t in traceObjects )
      {
        // The per-type text, such as "Misc Filters", never exactly equals "Filters", so the parent
        // lookup always continues upward to the heading.
        Syncfusion.Windows.Forms.Tools.TreeNodeAdv node = new Syncfusion.Windows.Forms.Tools.TreeNodeAdv( string.Format( "{0} Filters", t ) );
        // Tagging with the enum value lets OnAddTraceItem take the object type straight from this
        // node.
        node.Tag = t;
        filters.Nodes.Add( node );

        // Add the children
        List< TraceFilterItem > itemList = this.configuration.Filters[t.ToString(  )];
        // The lists are keyed by the enum name as a string. A null or empty list leaves the type
        // node with no children.
        if ( itemList != null && itemList.Count > 0 )
        {
          foreach( TraceFilterItem tfi in itemList )
          {
            // An item with a blank name is shown under its object type's name instead.
            string itemName = string.IsNullOrEmpty( tfi.FullName ) ? t.ToString() : tfi.FullName;
            Syncfusion.Windows.Forms.Tools.TreeNodeAdv tfiNode = new Syncfusion.Windows.Forms.Tools.TreeNodeAdv(itemName);
            tfiNode.Tag = tfi;
            node.Nodes.Add( tfiNode );
          }
        }
      }

      // Add support for managing Trace Triggers
      foreach ( TraceObject t in traceObjects )
      {
        // Mirrors the filter loop for triggers, over the same enum values, under the Triggers
        // heading.
        Syncfusion.Windows.Forms.Tools.TreeNodeAdv node = new Syncfusion.Windows.Forms.Tools.TreeNodeAdv( string.Format( "{0} Triggers", t ) );
        node.Tag = t;
        triggers.Nodes.Add( node );

        // Add the children
        List< TraceTriggerItem > itemList = this.configuration.Triggers[t.ToString(  )];
        if ( itemList != null && itemList.Count > 0 )
        {
          foreach( TraceTriggerItem tfi in itemList )
          {
            string itemName = string.IsNullOrEmpty( tfi.FullName ) ? t.ToString() : tfi.FullName;
            Syncfusion.Windows.Forms.Tools.TreeNodeAdv tfiNode = new Syncfusion.Windows.Forms.Tools.TreeNodeAdv(itemName);
            tfiNode.Tag = tfi;
            node.Nodes.Add( tfiNode );
          }
        }
      }

      // Expands only the two headings, so the per-type nodes stay collapsed after every rebuild.
      filters.Expand(  );
      triggers.Expand(  );
    }

    /// <summary>
    /// Handles the Click event on the TreeView.
    /// </summary>
    /// <param name="sender">The parent object of the event.</param>
    /// <param name="e">The event arguments.</param>
    private void OnTreeViewClick( object sender, EventArgs e )
    {
      // Nodes without a Tag, such as the headings, clear the grid so that nothing stale stays
      // editable.
      if ( this.treeView.SelectedNode != null && this.treeView.SelectedNode.Tag != null )
      {
        this.propertyGrid.SelectedObject = this.treeView.SelectedNode.Tag;
      }
      else
      {
        this.propertyGrid.SelectedObject = null;
      }
    }
  }
}
