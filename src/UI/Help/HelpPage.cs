using System;
using System.Text;
using PrivaLia.AppUICommon.Actions.HelpActions;
using PrivaLia.Utility;

namespace PrivaLia.AppClient.UI.Help
{
	/// <summary>
	/// Builds the help panel HTML from five sections. The support section is fixed at construction
	/// and never cleared, so it always renders last below whichever context section is current.
	/// </summary>
	public class HelpPage
	{
		readonly HelpSection controlSection;

		readonly HelpSection sheetSection;
		readonly HelpSection binderSection;
		readonly HelpSection actionSection;
		readonly HelpSection supportSection;

		int visibleSections;

		/// <summary>
		/// Creates a HelpPage
		/// </summary>
		public HelpPage()
		{
			this.controlSection = new HelpSection();
			this.sheetSection = new HelpSection();
			this.binderSection = new HelpSection();
			this.actionSection = new HelpSection();
			this.supportSection = new HelpSection();
			this.supportSection.SectionHeader = Resource.String("HelpPanel.SupportTitle");
			this.supportSection.SectionBody = Resource.String("HelpPanel.SupportBody");
		}

		/// <summary>
		/// Updates the controls help display.
		/// </summary>
		/// <param name="name">The new tag's name.</param>
		/// <param name="body">The new help visible for this tab.</param>
		public void UpdateControlSection(string name, string body)
		{
			// Showing a control's help drops any action or binder help, but the sheet section is
			// kept so the sheet help still shows under the control help.
			actionSection.Clear();
			binderSection.Clear();
			controlSection.Clear();
			controlSection.SectionHeader = name;
			controlSection.SectionBody = body;
		}

		/// <summary>
		/// Updates the sheet's help display.
		/// </summary>
		/// <param name="name">The new sheet's name.</param>
		/// <param name="body">The new help visible for this sheet.</param>
		public void UpdateSheetSection(string name, string body)
		{
			UpdateSheetSection(name, body, false);
		}

		/// <summary>
		/// Updates the sheet's help display.
		/// </summary>
		/// <param name="name">The new sheet's name.</param>
		/// <param name="body">The new help visible for this sheet.</param>
		/// <param name="forceUpdate">Sets to True</param>
		public void UpdateSheetSection(string name, string body, bool forceUpdate)
		{
			controlSection.Clear();
			actionSection.Clear();
			binderSection.Clear();

			// The sheet section is rewritten only when the sheet name changes, compared without
			// regard to case, or when forceUpdate is true. Pass true when the body changes but the
			// name does not.
			if (forceUpdate || !StringEval.IsEqualNoCase(name, sheetSection.SectionHeader))
			{
				sheetSection.Clear();
				sheetSection.SectionHeader = name;
				sheetSection.SectionBody = body;
			}
		}
		
		/// <summary>
		/// Updates the binder's help display.
		/// </summary>
		/// <param name="name">The new binder's name.</param>
		/// <param name="body">The new help visible for this binder.</param>
		public void UpdateBinderSection(string name, string body)
		{
			// A binder replaces every context section, including the sheet, so only binder and
			// support help remain.
			sheetSection.Clear();
			controlSection.Clear();
			actionSection.Clear();
			binderSection.Clear();

			binderSection.SectionHeader = name;
			binderSection.SectionBody = body;
		}

		/// <summary>
		/// Updates the help section relating to the action that has just
		/// been selected.
		/// </summary>
		/// <param name="name">The name of the action.</param>
		/// <param name="body">The help body.</param>
		public void UpdateActionSection(string name, string body)
		{
			// An action likewise clears all other context sections before its own help is set.
			sheetSection.Clear();
			controlSection.Clear();
			binderSection.Clear();
			actionSection.Clear();

			actionSection.SectionHeader = name;
			actionSection.SectionBody = body;
		}

		/// <summary>
		/// Renders the current help project.
		/// </summary>
		/// <returns>A html page of the current help project.</returns>
		public string RenderPage()
		{
			this.CalculateSectionHeights();

			StringBuilder page = new StringBuilder();
			page.Append("<table class='main' cellpadding='0' cellspacing='0'>");

			//force display of a blank row
			if (this.visibleSections == 0)
			{
				page.Append(HelpSection.RenderBlankSection());
			}

			// The order here sets the top-to-bottom order on the page: action, control, sheet,
			// binder, then support.
			page.Append(this.actionSection.RenderSection());
			page.Append(this.controlSection.RenderSection());
			page.Append(this.sheetSection.RenderSection());
			page.Append(this.binderSection.RenderSection());
			page.Append(this.supportSection.RenderSection());
			
			page.Append("</table>");
			return page.ToString();
		}

		private void CalculateSectionHeights()
		{
			this.visibleSections = 0;

			if (this.actionSection.Visible) 
				this.visibleSections += 1;
			
			if (this.binderSection.Visible) 
				this.visibleSections += 1;
			
			if (this.sheetSection.Visible) 
				this.visibleSections += 1;

			if (this.controlSection.Visible) 
				this.visibleSections += 1;

			if (this.visibleSections > 0)
			{
				// The context sections share 80 percent evenly by integer division. With three
				// visible, each gets 26, totalling 78. Hidden sections get the same value but do
				// not render. The support section is never given a share.
				int percentage = 80 / this.visibleSections; //80% is given to the body
				
				this.actionSection.SectionPercent = percentage; 
				this.binderSection.SectionPercent = percentage;
				this.sheetSection.SectionPercent = percentage; 
				this.controlSection.SectionPercent = percentage;
			}
		}
	}
}
