/*
 * Shows context help in a browser panel. Help events and catalog selections are turned into HTML
 * sections held by a HelpPage, and after each change the whole rendered page is loaded into the
 * browser. OnUpdateHelp is the event entry point: GenerateHelpPage picks a section builder by help
 * category and sender type. The builders here cover binders, actions, tabs and catalog items,
 * while the control and sheet builders are left empty for subclasses. Each action's image is
 * turned into a PNG file once, and its path is remembered.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using PrivaLia.AppClient.Instrumentation;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppEngine.Runtime.Cache;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Application.Binders;
using PrivaLia.DB.Schema;
using PrivaLia.Utility;
using PrivaLia.Utility.EventArgs;
using PrivaLia.WinFormCore;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppClient.UI.Help
{
    public class HelpPanel : BrowserPanel
    {
		#region Private Members
        /// <summary>
        /// Holds the sections: every builder writes into it, and RenderHelp reads the rendered page
        /// from it.
        /// </summary>
        protected HelpPage helpPage;
        /// <summary>
        /// Maps an action name to its image path. GetActionImageFileName fills it, so each action's
        /// image is built at most once per panel; empty paths are stored as well.
        /// </summary>
        private readonly Dictionary<string, string> actionFileDictionary = new Dictionary<string, string>();
		#endregion

        #region Constructor
        public HelpPanel(string title) : base(title)
        {
            InitializePanel();
        }
        #endregion

        #region Intialization
        /// <summary>
        /// This method is virtual and runs from the base constructor, so an override executes
        /// before the subclass constructor body. Overrides call this version, which is what creates
        /// helpPage.
        /// </summary>
        protected virtual void InitializePanel()
        {
            //Instantiate a new Help Content
            this.Name = Resource.String("HelpPanel.Text", Resource.String("HelpPanel.UnLocked"));
            // The width comes from the shared setting that OnResize keeps current; the height is a
            // fixed 800.
            Size = new Size(PrivaLiaAppClient.UISettings.HelpPanelSize, 800);

            this.helpPage = new HelpPage();
        }
        #endregion

		#region Public Properties
        public int UnDockedSize { get; set; }
		#endregion

		#region Public Methods
        public virtual void SetDocking(DockingManager dockingManager, Form parent)
        {
            dockingManager.DockControl(this, parent, PrivaLiaAppClient.UISettings.HelpPanelAnchorStyle, PrivaLiaAppClient.UISettings.HelpPanelSize);
            dockingManager.SetAutoHideButtonVisibility(this, PrivaLiaAppClient.UISettings.HelpPanelAutoHide);
            dockingManager.SetAutoHideMode(this, PrivaLiaAppClient.UISettings.HelpPanelAutoHideState);
        }

        /// <summary>
        /// Replaces a section with the catalog item's child list and redraws straight away, without
        /// going through OnUpdateHelp.
        /// </summary>
        public void LoadApplicationItemList(string appItemName, StringCollection childItems, CatalogGroupType catalogType)
        {
            CreateApplicationItemSection(appItemName, childItems, catalogType);
            RenderHelp();
        }
		#endregion

		#region Protected Methods
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Every resize stores the new width, so a later SetDocking call docks at the last
            // width the panel had.
            PrivaLiaAppClient.UISettings.HelpPanelSize = Width;
        }

        private void RenderHelp()
        {
            // Loads the whole page rendered by helpPage into the browser, not just the section
            // that changed.
            base.LoadPage(this.helpPage.RenderPage());
        }

        /// <summary>
        /// Empty here, so control and sheet help events leave the sections unchanged but still
        /// cause a render; DynamicHelpPanel fills these in.
        /// </summary>
        protected virtual void CreateControlSection(UpdateHelpEventArgs args)
        {
        }

        protected virtual void CreateSheetSection(UpdateHelpEventArgs args)
        {
        }
        protected virtual void CreateBinderSection(CVBinder binder)
        {
            // When the sender yielded no binder, the page is left as it was.
            if (binder == null)
            {
                return;
            }
            StringBuilder output = new StringBuilder();
            output.AppendFormat("{0}<br />", binder.Description);
            // Sheet names are listed in SheetList order under a title from the resources, followed
            // by the Binder help link.
            output.AppendFormat("{0}<ul>", Resource.String("HelpPanel.ContentTitle", "Sheets"));

            foreach (Application.Binders.CVSheet sheet in binder.SheetList)
            {
                output.AppendFormat("<li>{0}</li>", sheet.Name);
            }

            output.Append("</ul>");
            output.Append(CreateHelpLink("Binder"));

            helpPage.UpdateBinderSection(binder.Name, output.ToString());
        }

        protected virtual void CreateActionSection(string name, string helpText, string helpExt, string helpUrl, string imageUrl)
        {
            // An image, if its path is not empty, comes first as the resource's image tag. Then
            // come the help text, a paragraph for helpExt and a link for helpUrl, each only when
            // present. Tab help passes empty strings and so gets plain text.
            string helpContent = !string.IsNullOrEmpty(imageUrl) 
                ? string.Format("{0}{1}", Resource.String("HelpPanel.ImageTag", imageUrl), helpText)
                : helpText;

            if (!string.IsNullOrEmpty(helpExt))
            {
                helpContent = string.Format("{0}<p>{1}", helpContent, helpExt);
            }

            if (!string.IsNullOrEmpty(helpUrl))
            {
                helpContent = string.Format("{0}<p><a href='{1}'>More help online...</a>", helpContent, helpUrl);
            }

            helpPage.UpdateActionSection(name, helpContent);
        }
        protected virtual void CreateApplicationItemSection(string appItemName, StringCollection childItems, CatalogGroupType catalogType)
        {
            StringBuilder output = new StringBuilder();

            // Children are written as list items. One help link is then added according to the
            // catalog type; types missing from the switch get no link.
            foreach (string childItem in childItems)
            {
                output.AppendFormat("<li>{0}</li>", childItem);
            }

            switch (catalogType)
            {
                case CatalogGroupType.Favorites:
                    output.Append(CreateHelpLink("CVFavorites"));
                    break;
                case CatalogGroupType.NavigationButton:
                case CatalogGroupType.BinderPage:
                case CatalogGroupType.SheetButton:
                    output.Append(CreateHelpLink("CVNavigation"));
                    break;
                case CatalogGroupType.BookmarkButton:
                    output.Append(CreateHelpLink("CVBookmarks"));
                    break;
                case CatalogGroupType.ActionListButton:
                case CatalogGroupType.ActionMenuButton:
                    output.Append(CreateHelpLink("CVCatalog"));
                    break;
            }

            // The result is stored under the item's name through UpdateBinderSection, the same
            // call CreateBinderSection uses.
            helpPage.UpdateBinderSection(appItemName, output.ToString());
        }
        /// <summary>
        /// Returns the path of a PNG of the action's icon or image on a white background. It
        /// returns an empty string when the action has neither, or when the cache is null.
        /// </summary>
        protected static string CreateActionImage(BaseAction action)
        {
            string imagePath = string.Empty;
            Image img = null;
            Bitmap bmp = null;

            // The icon takes precedence: with an icon, bmp is a blank canvas of the icon's size;
            // otherwise bmp is a copy of the image.
            if (action.Icon != null)
            {
                bmp = new Bitmap(action.Icon.Width, action.Icon.Height);
                img = action.Icon.ToBitmap();
            }
            if (bmp == null && action.Image != null)
            {
                bmp = new Bitmap(action.Image);
                img = action.Image;
            }

            if (bmp != null)
            {
                Graphics graphics = Graphics.FromImage(bmp);
                // Clearing to white and then drawing the source on top flattens any transparency
                // onto white before the image is saved.
                graphics.Clear(Color.White);
                graphics.DrawImage(img, 0, 0);
                graphics.Dispose();

                SerializableFile file = new SerializableFile();

                try
                {
                    // The bitmap reaches the SerializableFile through a temporary PNG file. A
                    // failure is logged, and the method carries on with whatever the file holds.
                    string tempPath = Path.GetTempFileName();
                    bmp.Save(tempPath, ImageFormat.Png);
                    file.Load(tempPath);
                    File.Delete(tempPath);
                }
                catch (Exception ex)
                {
                    AppClientInstrumentor.AppClientMessages.Error(string.Format("Error occured loading action image: {0} {1}", ex.Message, ex.StackTrace));
                }
                // The icon's bitmap was made here; the action's own image stays with the action.
                bmp.Dispose();
                if (img != action.Image)
                {
                    img.Dispose();
                }

                // The file is named after the action, so two actions with the same ActionName
                // share one cached image.
                file.FileName = string.Format("{0}.png", action.ActionName);
                if (CVEngine.Instance.Cache != null)
                {
                    imagePath = CVEngine.Instance.Cache.GetCacheItemPath(CacheItemType.HelpImage, file.FileName);
                    // An image already in the cache is reused by its path; only a missing one is
                    // saved through the data provider, and the path that call returns is used.
                    if (!File.Exists(imagePath))
                    {
                        imagePath = PrivaLiaAppClient.AppClientDataController.CVDataProvider.SaveFile(file);
                    }
                }
            }

            return imagePath;
        }
        /// <summary>
        /// Builds the "More help online" paragraph: the configured base URL passed through
        /// AddTrailingURLSlash, then the category name and .html. With no base URL the link is
        /// just, for example, Binder.html.
        /// </summary>
        protected static string CreateHelpLink(string categoryName)
        {
            string helpUrl = string.Empty;

            if (!string.IsNullOrEmpty(PrivaLia.Config.RuntimeSettings.EnvironmentSettings.HelpPageUrl))
            {
                helpUrl = PrivaLia.Utility.FileID.AddTrailingURLSlash(PrivaLia.Config.RuntimeSettings.EnvironmentSettings.HelpPageUrl);
            }

            return string.Format("<p><a href='{0}{1}.html'>More help online...</a>", helpUrl, categoryName);
        }
        #endregion

        #region Event Methods
        public void OnUpdateHelp(object sender, UpdateHelpEventArgs args)
        {
            // A disposed panel ignores help events instead of building and loading a page.
            if (IsDisposed)
            {
                return;
            }
            GenerateHelpPage(sender, args);
            RenderHelp();
        }
        #endregion

		#region Private Methods
        private string GetActionImageFileName(BaseAction action)
        {
            // A repeat call for the same action name returns the stored path without rebuilding
            // the image.
            if (actionFileDictionary.ContainsKey(action.ActionName))
            {
                return actionFileDictionary[action.ActionName];
            }

            string fileName = CreateActionImage(action);
            actionFileDictionary.Add(action.ActionName, fileName);
            
            return fileName;
        }
        private void GenerateHelpPage(object sender, UpdateHelpEventArgs args)
        {
            // Categories not listed here build nothing, but OnUpdateHelp still renders the page
            // afterwards.
            switch (args.HelpCategory)
            {
                case UpdateHelpEventArgs.HelpType.ControlHelp:
                    CreateControlSection(args);
                    break;
                case UpdateHelpEventArgs.HelpType.SheetHelp:
                    CreateSheetSection(args);
                    break;
                case UpdateHelpEventArgs.HelpType.BinderHelp:
                    CVBinder binder = null;
                    // Binder help accepts either a binder controller, whose CurrentBinder is used,
                    // or a binder itself. Any other sender yields null, which CreateBinderSection
                    // ignores.
                    if (sender is Controllers.AppClientBinderController)
                    {
                        binder = (sender as Controllers.AppClientBinderController).CurrentBinder;
                    }
                    else if (sender is CVBinder)
                    {
                        binder = sender as CVBinder;
                    }
                    CreateBinderSection(binder);
                    break;
                case UpdateHelpEventArgs.HelpType.ActionHelp:
                    PrivaLia.AppUICommon.Actions.BaseAction action = sender as PrivaLia.AppUICommon.Actions.BaseAction;
                    // Action help is built only when the sender is a BaseAction; the image path is
                    // looked up, or created, before the section is written.
                    if (action != null)
                    {
                        CreateActionSection(action.Text, action.HelpText, action.HelpTextExt, action.HelpUrl, GetActionImageFileName(action));
                    }
                    break;
                case UpdateHelpEventArgs.HelpType.TabGroupHelp:
                case UpdateHelpEventArgs.HelpType.TabHelp:
                    // Tab and tab group help reuse the action section with only the topic and the
                    // description.
                    CreateActionSection(args.Topic, args.Description, string.Empty, string.Empty, string.Empty);
                    break;
            }
        }
		#endregion
    }
}
