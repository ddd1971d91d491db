/*
 * A non-editable toolbar combo box whose drop-down is a GroupViewItemListBox, set up once in the
 * constructor with the binder image lists and a localized label. The ListBox property narrows the
 * base list box to GroupViewItemListBox, so SelectIndex can copy the chosen item's text into the
 * box and take the matching image index from that list. Enabled follows whether the list holds any
 * items.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Tools.XPMenus;
using Syncfusion.Windows.Forms;

using PrivaLia.WinFormCore;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.EventArgs;

namespace PrivaLia.AppClient.UI
{
     public class OpenBindersComboBox : ComboBoxBarItem
     {
          private Container components;
          /// <summary>
          /// Hides the base ListBox with a typed view; the getter casts with as, so it yields null
          /// whenever the base list box is some other type.
          /// </summary>
          public new GroupViewItemListBox ListBox
          {
               get { return base.ListBox as GroupViewItemListBox; }
               set { base.ListBox = value; }
          }
     
          public OpenBindersComboBox()
          {
               InitializeComponent();
               InitializeComboBox();
          }

          private void InitializeComboBox()
          {
               Editable = false;
               MinWidth = 200;
               MaxDropDownItems = 20;
               PaintStyle = PaintStyle.Professional2003;
               
               // Associate the databound listbox with the combobox
               ImageList = AppUICommonUtil.GetSmallBinderItemImageList();
               LargeImageList = AppUICommonUtil.GetLargeBinderItemImageList();
               Text = Resource.String( "OpenBindersComboBoxLabel" );
               // Gives the ListBox getter a GroupViewItemListBox to return, which SelectIndex
               // depends on for SelectedItem and GetSelectedImageIndex.
               ListBox = new GroupViewItemListBox();
          }


          private void DetermineVisibility()
          {
               // Disables the combo box while the list is empty and enables it once the list has
               // one or more items.
               Enabled = ( ListBox.Items.Count > 0 );
          }


          private void SelectIndex( int index )
          {
               // Added this check to prevent the Box from getting wiped if the Selected Sheet gets pulled out from under it.
               if( index >= 0 )
               {
                    ListBox.SelectedIndex = index;
                    // The selection is set first so that SelectedItem and GetSelectedImageIndex
                    // read the new item; for example, index 2 shows the third item's text and
                    // image.
                    base.TextBoxValue = ListBox.SelectedItem.ToString();
                    ImageIndex = ListBox.GetSelectedImageIndex();                    
               }
          }

     
          public void OnUpdateApplicationItemStatus( object sender, ApplicationItemStatusEventArgs args )
          {

          }

          

          #region Component Designer generated code

          private void InitializeComponent()
          {
               this.components = new System.ComponentModel.Container();
          }

          
          /// <summary>
          /// Clean up any resources being used.
          /// </summary>
          protected override void Dispose( bool disposing )
          {
               // The container exists only after InitializeComponent has run, hence the null
               // check.
               if( disposing && (components != null) )
               {
                    components.Dispose();
               }
               base.Dispose( disposing );
          }
          #endregion
    }
}
