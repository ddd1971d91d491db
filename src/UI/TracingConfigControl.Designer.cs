namespace PrivaLia.AppClient.UI
{
  partial class TracingConfigControl
  {
    #region Component Designer generated code

    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( components != null ) )
      {
        components.Dispose();
      }

      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container(  );
      this.treeView = new PrivaLia.WinFormCore.TreeView.TreeViewCV( this.components );
      this.propertyGrid = new System.Windows.Forms.PropertyGrid(  );
      this.splitContainerAdv = new Syncfusion.Windows.Forms.Tools.SplitContainerAdv(  );
      ( ( System.ComponentModel.ISupportInitialize )( this.treeView ) ).BeginInit(  );
      ( ( System.ComponentModel.ISupportInitialize )( this.splitContainerAdv ) ).BeginInit(  );
      this.splitContainerAdv.Panel1.SuspendLayout(  );
      this.splitContainerAdv.Panel2.SuspendLayout(  );
      this.splitContainerAdv.SuspendLayout(  );
      this.SuspendLayout(  );
      //
      // treeView
      //
      this.treeView.AccelerateScrolling = Syncfusion.Windows.Forms.AccelerateScrollingBehavior.MouseWheel;
      Syncfusion.Windows.Forms.Tools.TreeNodeAdvStyleInfo treeNodeAdvStyleInfo1 = new Syncfusion.Windows.Forms.Tools.TreeNodeAdvStyleInfo(  );
      treeNodeAdvStyleInfo1.EnsureDefaultOptionedChild = true;
      this.treeView.BaseStylePairs.AddRange( new Syncfusion.Windows.Forms.Tools.StyleNamePair[] {
            new Syncfusion.Windows.Forms.Tools.StyleNamePair( "Standard", treeNodeAdvStyleInfo1 )} );
      this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
      // 
      // 
      // 
      this.treeView.HelpTextControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.treeView.HelpTextControl.Location = new System.Drawing.Point( 0, 0 );
      this.treeView.HelpTextControl.Name = "helpText";
      this.treeView.HelpTextControl.Size = new System.Drawing.Size( 49, 15 );
      this.treeView.HelpTextControl.TabIndex = 0;
      this.treeView.HelpTextControl.Text = "help text";
      this.treeView.Location = new System.Drawing.Point( 0, 0 );
      this.treeView.Name = "treeView";
      this.treeView.Size = new System.Drawing.Size( 123, 214 );
      this.treeView.TabIndex = 3;
      // 
      // 
      // 
      this.treeView.ToolTipControl.BackColor = System.Drawing.SystemColors.Info;
      this.treeView.ToolTipControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.treeView.ToolTipControl.Location = new System.Drawing.Point( 0, 0 );
      this.treeView.ToolTipControl.Name = "toolTip";
      this.treeView.ToolTipControl.Size = new System.Drawing.Size( 41, 15 );
      this.treeView.ToolTipControl.TabIndex = 1;
      this.treeView.ToolTipControl.Text = "toolTip";
      this.treeView.Click += new System.EventHandler( this.OnTreeViewClick );
      //
      // propertyGrid
      //
      this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.propertyGrid.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
      this.propertyGrid.Location = new System.Drawing.Point( 0, 0 );
      this.propertyGrid.Name = "propertyGrid";
      this.propertyGrid.Size = new System.Drawing.Size( 123, 214 );
      this.propertyGrid.TabIndex = 0;
      //
      // splitContainerAdv
      //
      this.splitContainerAdv.Anchor = ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom ) 
                  | System.Windows.Forms.AnchorStyles.Left ) 
                  | System.Windows.Forms.AnchorStyles.Right;
      this.splitContainerAdv.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.splitContainerAdv.Location = new System.Drawing.Point( 0, 0 );
      this.splitContainerAdv.Name = "splitContainerAdv";
      //
      // splitContainerAdv.Panel1
      //
      this.splitContainerAdv.Panel1.Controls.Add( this.treeView );
      //
      // splitContainerAdv.Panel2
      //
      this.splitContainerAdv.Panel2.Controls.Add( this.propertyGrid );
      this.splitContainerAdv.Size = new System.Drawing.Size( 252, 216 );
      this.splitContainerAdv.SplitterDistance = 125;
      this.splitContainerAdv.SplitterWidth = 2;
      this.splitContainerAdv.TabIndex = 0;
      this.splitContainerAdv.Text = "splitContainerAdv";
      //
      // TracingConfigControl
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add( this.splitContainerAdv );
      this.Name = "TracingConfigControl";
      this.Size = new System.Drawing.Size( 252, 247 );
      ( ( System.ComponentModel.ISupportInitialize )( this.treeView ) ).EndInit(  );
      this.splitContainerAdv.Panel1.ResumeLayout( false );
      this.splitContainerAdv.Panel2.ResumeLayout( false );
      ( ( System.ComponentModel.ISupportInitialize )( this.splitContainerAdv ) ).EndInit(  );
      this.splitContainerAdv.ResumeLayout( false );
      this.ResumeLayout( false );
    }
    #endregion
    
    private System.ComponentModel.IContainer components;
    private Syncfusion.Windows.Forms.Tools.SplitContainerAdv splitContainerAdv;
    private PrivaLia.WinFormCore.TreeView.TreeViewCV treeView;
    private System.Windows.Forms.PropertyGrid propertyGrid;
  }
}
