/*
 * Manages the cells of a segmented control's buttons, whose items are held in the model's
 * container. The current cell is a nested cell type whose EditorType follows the control's content
 * type: Text gives an inline text box and any other type gives none. Text edits go through a
 * SegmentedControlTextPropertyEditor that is handed both the item's Text property and its
 * container's Text property, and that updates the radio button visual as the user types. In Icon
 * mode, a double click on the current item opens an image picker instead, and the chosen icon is
 * assigned inside a named transaction run through doTx.
 */
using System;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Windows;
using Infragistics.Prototypes.IOS.Model.Editors;
using System.Windows.Controls;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public class SegmentedControlButtonsCellManager : ContainerListMasterCellManager
    {
        public SegmentedControlButtonsCellManager(ItemsControl<ButtonBarItem, ButtonBarItemEventArgs> control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
            
        }
        protected override ContainerList ContainerList
        {
            get 
            {
                var c = (SegmentedControlButtons)Control;
                return c.Container;
            }
        }
        public override bool PerformDoubleClick(Point point, bool alreadyActivated, Action<string, Action> doTx)
        {
            // A negative CurrentState means no item is current, so there is nothing to act on.
            if (CurrentState < 0)
                return false;
            // In text mode this returns false and leaves the double click unhandled here.
            if (((SegmentedToggle)Control).ContentType == SegmentedToggleContentType.Icon)
            {
                OpenPicker(doTx);
                return true;
            }
            return false;
        }
        public override ICell GetCurrentCell()
        {
            // CurrentState is used directly as an index into Items, so it must be in range. The
            // item is captured so that the cell's visual delegate keeps pointing at this item.
            var item = Control.Items[CurrentState];
            return new SegmentedControlButtonsCell(this, 
                () => (FrameworkElement)Helper.ToVisual(Control), 
                () => (FrameworkElement)Helper.ToVisual(item), 
                GetEditor(item),
                new Thickness(0));
        }
        /// <summary>
        /// Builds a plain Cell, whose EditorType is not tied to the content type the way the
        /// current cell's is.
        /// </summary>
        protected override ICell CreateCell(ButtonBarItem item)
        {
            return new Cell(
                () => (FrameworkElement)Helper.ToVisual(Control), 
                () => (FrameworkElement)Helper.ToVisual(item), 
                GetEditor(item), 
                new Thickness(0));
        }
        protected override ButtonBarItem CreateItem()
        {
            return new SegmentedToggleItem() { Text = SR.NewItem };
        }

        /// <summary>
        /// The first time updateVisual runs, it resolves the RadioButton of the item that is
        /// current at that moment, caches it, and sets its Content to the new text. If the lookup
        /// yields null, the update is skipped.
        /// </summary>
        private Func<IInlineEditor> GetEditor(ButtonBarItem item)
        {
            RadioButton visual = null;
            Action<string> updateVisual = t =>
            {
                if (visual == null)
                    visual = (RadioButton)Helper.ToVisual(Control.Items[CurrentState]);
                if (visual != null)
                    visual.Content = t;
            };
            // The text element delegate and the cached visual are both found through CurrentState,
            // while the bound property comes from the item argument.
            return () => new SegmentedControlTextPropertyEditor(
                item,
                ButtonBarItem.TextProperty,
                GetCurrentItemTextBlock,
                Helper.ToVisual(Control),
                updateVisual,
                ContainerList.GetContainerFor(item),
                Item.TextProperty);
        }
        private ITextElement GetCurrentItemTextBlock()
        {
            // Passes the name "SelectedContentPresenter" to the search within the current item's
            // visual.
            return new TextBlockElement(FindInVisualTree<TextBlock>(Helper.ToVisual(Control.Items[CurrentState]), "SelectedContentPresenter"));
        }
        /// <summary>
        /// The picker is created on first use and then reused, so PickerClosed gets its handler
        /// only once.
        /// </summary>
        private ImageFileIconPicker _imageFileIconPicker;
        private void OpenPicker(Action<string, Action> doTx)
        {
            if (_imageFileIconPicker == null)
            {
                _imageFileIconPicker = new ImageFileIconPicker();
                _imageFileIconPicker.PickerClosed += IconPickerClosed;
            }
            var toggle = (Model.SegmentedToggleItem)Control.Items[CurrentState];
            // A fresh Icon goes to the picker. Its callback copies the chosen catalog id, clears
            // the path and assigns the icon to the toggle captured when the picker opened, all
            // inside a "Change icon" transaction.
            var icon = new Icon();
            _imageFileIconPicker.PickImage(icon, f => doTx("Change icon", () =>
            {
                icon.CatalogId = f.CatalogId;
                icon.Path = string.Empty;
                toggle.Icon = icon;
            }));
        }
        private void IconPickerClosed(object sender, EventArgs e)
        {
            //After the picker is closed, we'll focus back the design canvas
            Helper.FocusDesignSurface();
        }
        /// <summary>
        /// Keeps a reference to its manager so that EditorType reads the control's current content
        /// type each time it is asked, rather than a value fixed at creation.
        /// </summary>
        class SegmentedControlButtonsCell : Cell
        {
            private readonly SegmentedControlButtonsCellManager _manager;

            public SegmentedControlButtonsCell(SegmentedControlButtonsCellManager manager, Func<FrameworkElement> getOwnerControl, Func<FrameworkElement> getCell, Func<IInlineEditor> editorBuilder, Thickness padding)
                : base(getOwnerControl, getCell, editorBuilder, padding)
            {
                _manager = manager;
            }

            public override EditorType EditorType
            {
                get { return (_manager.Control as SegmentedToggle).ContentType == Model.SegmentedToggleContentType.Text ? EditorType.InlineTextBox : EditorType.None; }
            }
        }
    }
}
