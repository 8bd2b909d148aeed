using System;
using System.Linq;
using System.Windows;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Controls.Design.Peers;
using Infragistics.Prototypes.Model.Views.Controls;

using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public class TabBarCellManager : TabCellManager
    {
        public TabBarCellManager(Prototypes.Model.Views.Controls.Tabs control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
        }

        public override ICell GetCurrentCell()
        {
            var item = Control.Items[CurrentState];
            return CreateCell(item);
        }

        public override bool PerformDoubleClick(Point point, bool alreadyActivated, Action<string, Action> doTx)
        {
            // The control's own visual marks the upper limit of the hit-test walk below.
            var visual = Helper.ToVisual(Control);
            var hitTest = Helper.VisualHitTest(point);

            // With no selected tab there is no icon to compare against.
            if (CurrentState < 0)
                return false;

            //one way is to go up from the hit test elements and get the icon and the tab bar item.
            //But this could be slow, it there are a lot of elements like text blocks, etc., because
            //for each of these elements we will have to enumerate the visual elements to see if they are
            //within the current tab item. Because we don't know if the text blocks belong to a tab item, we have to go up the tree until
            //the boundaries of the tab item element (the first one found, walking up the tree

            //another way is to compare which is the current tab item peer, which has an icon and then see if it 
            //has been hit 
            var customIcon = FindInVisualTree<CustomIcon>(Helper.ToVisual(Control.Items[CurrentState]));
            
            foreach (var element in hitTest)
            {
                //simulate a mouse double click on the bar button's custom icon
                if (element == customIcon)
                {
                    OpenPicker(doTx);
                    return true;
                }

                //The parent customIcon might belong to a different tab item, so when walking up the tree until the master visual boundaries
                //we will stop at the first tab item peer
                if (element == visual)
                    break;
            }

            return false;
        }
    

        protected override Prototypes.Model.Views.Controls.TabItem CreateItem()
        {
            var tabItem = new Model.TabBarItem();
            tabItem.Header = SR.NewItem;
            // Every new tab gets a default icon, because OpenPicker changes the existing Icon in
            // place and expects it to be set.
            tabItem.Icon = new Prototypes.Model.Views.Controls.Icon() { CatalogId = "Star" };
            return tabItem;
        }
        private ImageFileIconPicker _imageFileIconPicker;
        private void OpenPicker(Action<string, Action> doTx)
        {
            if (_imageFileIconPicker == null)
            {
                _imageFileIconPicker = new ImageFileIconPicker();
                _imageFileIconPicker.PickerClosed += IconPickerClosed;
            }
            var barItem = (Model.TabBarItem)Control.Items[CurrentState];
            // Unlike the segmented toggles, this Icon is changed in place, so the item must
            // already have an Icon or the transaction fails.
            var icon = barItem.Icon;
            _imageFileIconPicker.PickImage(icon, f => doTx("Change icon", () =>
            {
                icon.CatalogId = f.CatalogId;
                icon.Path = string.Empty;
            }));
        }
        private ICell CreateCell(Prototypes.Model.Views.Controls.TabItem item)
        {
            {
                // Cached on first use, so later keystrokes go on updating the same tab visual.
                Controls.TabBarItem visual = null;
                Action<string> updateVisual = t =>
                {
                    if (visual == null)
                        visual = (Controls.TabBarItem)Helper.ToVisual(Control.Items[CurrentState]);
                    if (visual != null)
                        visual.Header = t;
                };
                return new Cell(
                    () => (FrameworkElement)Helper.ToVisual(Control),
                    () => (FrameworkElement)Helper.ToVisual(item),
                    () => new TextPropertyEditor(
                        Control.Items[CurrentState], Prototypes.Model.Views.Controls.TabItem.HeaderProperty,
                        GetCurrentItemTextBlock, Helper.ToVisual(Control), updateVisual, new Point()),
                    new Thickness(0));
            }
        }

        private void IconPickerClosed(object sender, EventArgs e)
        {
            //After the picker is closed, we'll focus back the design canvas
            Helper.FocusDesignSurface();
        }
    }
}
