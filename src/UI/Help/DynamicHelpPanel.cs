/*
 * Fills the help page's control and sheet sections from help events. It builds HTML that names the
 * control's table and fields, using descriptions looked up in the database schema. The base panel
 * routes each event to these overrides and then renders the page, so this class only composes the
 * section text and hands it to helpPage. The panel's width is read from the shared UI settings and
 * written back to them.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using PrivaLia.Utility;
using PrivaLia.Utility.EventArgs;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppClient.UI.Help
{
    public class DynamicHelpPanel : HelpPanel
    {
        public DynamicHelpPanel(string title) : base(title)
        {
            InitializePanel();
        }

        protected override void InitializePanel()
        {
            base.InitializePanel();
            const int AutoHiddenPanelHeight = 800;
            // The width comes from the shared setting that OnResize keeps up to date; the height
            // is a fixed 800.
            Size = new Size(PrivaLiaAppClient.UISettings.HelpPanelSize, AutoHiddenPanelHeight);
        }

        public override void SetDocking(DockingManager dockingManager, Form parent)
        {
            dockingManager.DockControl(this, parent, PrivaLiaAppClient.UISettings.HelpPanelAnchorStyle, PrivaLiaAppClient.UISettings.HelpPanelSize);
            dockingManager.SetAutoHideButtonVisibility(this, PrivaLiaAppClient.UISettings.HelpPanelAutoHide);
            dockingManager.SetAutoHideMode(this, PrivaLiaAppClient.UISettings.HelpPanelAutoHideState);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            PrivaLiaAppClient.UISettings.HelpPanelSize = Width;
        }

        protected override void CreateControlSection(UpdateHelpEventArgs args)
        {
            // Without a description no section update is made at all, even when table and field
            // names are present.
            if (StringEval.IsEmpty(args.Description))
            {
                return;
            }

            StringBuilder output = new StringBuilder();
            output.AppendFormat("{0}<br /><br />", args.Description);

            if (StringEval.HasValue(args.TableName) && StringEval.HasValue(args.FieldName))
            {
                string fieldDesc;

                // FieldName may hold several names separated by spaces: "City" gives one
                // description, while "City Zip" gives an HTML list with one item per name.
                string[] fieldNames = args.FieldName.Split(' ');
                if (fieldNames.Length == 1)
                {
                    fieldDesc = DB.Schema.SchemaManager.Schema.GetFieldDescription(args.TableName, args.FieldName);
                    if (StringEval.IsEmpty(fieldDesc))
                    {
                        // A field with no schema description is shown by its raw name; the table
                        // below falls back the same way.
                        fieldDesc = args.FieldName;
                    }
                }
                else
                {
                    fieldDesc = "<ul>";
                    string name;

                    foreach (string fname in fieldNames)
                    {
                        name = DB.Schema.SchemaManager.Schema.GetFieldDescription(args.TableName, fname);
                        if (StringEval.IsEmpty(name))
                        {
                            name = fname;
                        }
                        // Each pass wraps the existing text, so "City Zip" becomes "<ul><li>City
                        // desc</li><li>Zip desc</li>" before the closing tag is added.
                        fieldDesc = string.Format("{0}<li>{1}</li>", fieldDesc, name);
                    }
                    fieldDesc = string.Format("{0}</ul>", fieldDesc);
                }

                string tableDesc = DB.Schema.SchemaManager.Schema.GetTableDescription(args.TableName);
                if (StringEval.IsEmpty(tableDesc))
                {
                    tableDesc = args.TableName;
                }

                output.AppendFormat("{0} {1}<br />", Resource.String("HelpPanel.ContentTitle", "Table Description"), tableDesc);
                output.AppendFormat("{0} {1}<br /><br />", Resource.String("HelpPanel.ContentTitle", "Field Description"), fieldDesc);
            }

            // This usage line is appended whether or not the table and field block was written.
            output.AppendFormat("{0} {1}<br />", Resource.String("HelpPanel.ContentTitle", "How to use this control"), args.ProductDescription);
            helpPage.UpdateControlSection(args.ProductType, output.ToString());
        }

        protected override void CreateSheetSection(UpdateHelpEventArgs args)
        {
            // The sheet section is the event's description followed by the online help link for
            // the Sheet category; unlike the control section, it has no empty-description check.
            string content = string.Format("{0}{1}", args.Description, CreateHelpLink("Sheet"));
            helpPage.UpdateSheetSection(args.Topic, content);
        }
    }
}
