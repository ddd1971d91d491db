/*
 * Renders the technical help panel. For each help update it builds an HTML fragment from
 * UpdateHelpEventArgs and passes it to helpPage, with one method for controls and one for sheets.
 * Field names, expressions and sheet lists each become labelled lines or <ul> lists, with labels
 * taken from localized HelpPanel.ContentTitle resources. The panel's width is kept in
 * UISettings.HelpPanelSize: it sets the initial size and the docked width, and it is rewritten on
 * every resize.
 */
using System.Text;

using PrivaLia.AppUICommon;
using PrivaLia.Utility;
using PrivaLia.Utility.EventArgs;
using PrivaLiaAppClient=PrivaLia.AppClient.PrivaLiaAppClient;


namespace PrivaLia.AppClient.UI.Help
{
	public class TechnicalHelpPanel : HelpPanel
	{
		public TechnicalHelpPanel(string title)
			: base(title)
		{
			InitializePanel();
		}

		protected override void InitializePanel()
		{
			base.InitializePanel(); 
			// Only the width comes from settings; the height is a fixed 800 pixels.
			const int panelHeight = 800;
			Size = new System.Drawing.Size(PrivaLiaAppClient.UISettings.HelpPanelSize, panelHeight);
		}

		public override void SetDocking(Syncfusion.Windows.Forms.Tools.DockingManager dockingManager, System.Windows.Forms.Form parent)
		{
			dockingManager.DockControl(this, parent, PrivaLiaAppClient.UISettings.HelpPanelAnchorStyle, PrivaLiaAppClient.UISettings.HelpPanelSize);
			dockingManager.SetAutoHideButtonVisibility(this, true);
			// The auto-hide pin stays available, but the panel starts in docked mode at the side
			// and width saved in UISettings.
			dockingManager.SetAutoHideMode(this, false);
		}
	
		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize (e);
			// Storing Width on every resize lets the next InitializePanel and SetDocking reopen
			// the panel at the user's last width.
			PrivaLiaAppClient.UISettings.HelpPanelSize = Width;
		}

		protected override void CreateControlSection(UpdateHelpEventArgs args)
		{
			StringBuilder sb = new StringBuilder();
      
		  sb.AppendFormat("{0}<br /><br />", args.Description);
			// Table and field lines appear only when both names have values.
			if (StringEval.HasValue(args.TableName) && StringEval.HasValue(args.FieldName))
			{
				sb.AppendFormat("{0} {1}<br />", Resource.String("HelpPanel.ContentTitle", "Table Name"), args.TableName);
				// A FieldName of "Code Name" splits into two entries shown as a bullet list, while
				// a single word is written inline. Consecutive spaces yield empty entries and so
				// empty list items.
				string[] strs = args.FieldName.Split(' ');
				if (strs.Length == 1)
				{
					sb.AppendFormat("{0} {1}<br />", Resource.String("HelpPanel.ContentTitle", "Field Name"), args.FieldName);
				}
				else
				{
					string html = "<ul>";
					foreach (string str in strs)
					{
						html = string.Format("{0}<li>{1}</li>", html, str);
					}
					html = string.Format("{0}</ul>", html);
					sb.AppendFormat("{0} {1}<br />", Resource.String("HelpPanel.ContentTitle", "Field Name"), html);
				}
			}
			if (args.ExpressionList != null && args.ExpressionList.Count > 0)
			{
				sb.Append("<ul>");
				System.Collections.IDictionaryEnumerator  en = args.ExpressionList.GetEnumerator();
				while (en.MoveNext())
				{
					// Each ExpressionList entry becomes a "key : value" list item, in the
					// dictionary's enumeration order.
					sb.AppendFormat("<li>{0} : {1}</li>", StringUtil.EnsureNotNull(en.Key.ToString()), StringUtil.EnsureNotNull(en.Value.ToString()));
				}
				sb.Append("</ul>");
			}
      if( StringEval.HasValue( args.MaskInfo ) )
			  sb.AppendFormat("{0} {1}<br />",Resource.String("HelpPanel.ContentTitle", "Mask"), args.MaskInfo);
			if (StringEval.HasValue(args.Topic))
			{
				sb.AppendFormat("{0} {1}<br />", Resource.String("HelpPanel.ContentTitle", "Variable"), args.Topic);
			}
			// The how-to line is always appended, even when ProductDescription has no value.
			sb.AppendFormat("<br />{0} {1}<br />", Resource.String("HelpPanel.ContentTitle", "How to use this control"), args.ProductDescription);
			helpPage.UpdateControlSection(args.ProductType, sb.ToString());
		}

		protected override void CreateSheetSection(UpdateHelpEventArgs args)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("{0}<p>", args.Description);
			if (args.SheetTables != null && args.SheetTables.Count > 0)
			{
				string html = "<ul>";
				foreach (string item in args.SheetTables)
				{
					html = string.Format("{0}<li>{1}</li>", html, item);
				}
				html = string.Format("{0}</ul>", html);
				sb.AppendFormat("{0} {1}<br />", Resource.String("HelpPanel.ContentTitle", "Sheet Tables"), html);
			}
			if (args.SheetLookups != null && args.SheetLookups.Count > 0)
			{
				string html = "<ul>";
				foreach (string item in args.SheetLookups)
				{
					html = string.Format("{0}<li>{1}</li>", html, item);
				}
				html = string.Format("{0}</ul>", html);
				sb.AppendFormat("{0} {1}<br />", Resource.String("HelpPanel.ContentTitle", "Sheet Lookups"), html);
			}
			if (args.SheetContextStrings != null && args.SheetContextStrings.Count > 0)
			{
				string html = "<ul>";
				foreach (string item in args.SheetContextStrings)
				{
					html = string.Format("{0}<li>{1}</li>", html, item);
				}
				html = string.Format("{0}</ul>", html);
				sb.AppendFormat("{0} {1}<br />", Resource.String("HelpPanel.ContentTitle", "Driving Context"), html);
			}
			StringBuilder synchList = new StringBuilder();
			if (args.NoSynchList != null && args.NoSynchList.Count > 0)
			{
				foreach (string str in args.NoSynchList)
				{
					// NoSynchList names get a trailing asterisk, matching the label's "including
					// descendants" note, and come before ProhibitSynchList names. For example,
					// ["Orders"] and ["Audit"] build "Orders*, Audit, ", and that final ", "
					// separator is what GetStringBeforeLast is called with.
					synchList.AppendFormat("{0}*, ", str);
				}
			}
			if (args.ProhibitSynchList != null && args.ProhibitSynchList.Count > 0)
			{
				foreach (string str in args.ProhibitSynchList)
				{
					synchList.AppendFormat("{0}, ", str);
				}
			}
			string strSynchList = synchList.ToString();
			if (!string.IsNullOrEmpty(strSynchList))
			{
				strSynchList = StringUtil.GetStringBeforeLast(strSynchList, ", ");
				sb.AppendFormat("{0} {1}<br />", Resource.String("HelpPanel.ContentTitle", "The sheet will not synch to the following tables (* including descendants)"), strSynchList);
			}
			sb.AppendFormat("<p>{0}", CreateHelpLink("Sheet"));
			helpPage.UpdateSheetSection(args.Topic, sb.ToString(), true);			
		}
	}
}
