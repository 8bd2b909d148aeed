/*
 * Manages a segmented toggle's cells on top of the button bar cell manager. The current cell is a
 * nested SegmentedToggleCell that offers an inline text box only while the control's content type
 * is Text. In Icon mode, a double click on the current item opens an image picker instead, and the
 * chosen icon is assigned to that item in a "Change icon" transaction run through doTx. New items
 * are SegmentedToggleItem instances labelled with the localized new-item text.
 */
using System;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Windows;

using System.Windows.Controls;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public class SegmentedToggleCellManager : ButtonBarCellManager
    {
        public SegmentedToggleCellManager(ItemsControl<ButtonBarItem, ButtonBarItemEventArgs> control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
            
        }
        public override bool PerformDoubleClick(Point point, bool alreadyActivated, Action<string, Action> doTx)
        {
            // A negative CurrentState means no item is current, so the double click is not
            // handled.
            if (CurrentState < 0)
                return false;
            if (((SegmentedToggle)Control).ContentType == SegmentedToggleContentType.Icon)
            {
                OpenPicker(doTx);
                return true;
            }
            return false;
        }
        public override ICell GetCurrentCell()
        {
            // CurrentState must be a valid index into Items. The captured item fixes which visual
            // the cell's delegate returns.
            var item = Control.Items[CurrentState];
            return new SegmentedToggleCell(this, 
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
        /// The picker is created once and reused, so the closed handler is attached a single time.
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
            // A new Icon receives the catalog id and an empty path. It then replaces the toggle's
            // icon, where the toggle is the item that was current when the picker opened.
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
        /// EditorType is computed on each read from the manager's control, so a content-type change
        /// made after the cell was built still takes effect.
        /// </summary>
        class SegmentedToggleCell : Cell
        {
            private readonly SegmentedToggleCellManager _manager;

            public SegmentedToggleCell(SegmentedToggleCellManager manager, Func<FrameworkElement> getOwnerControl, Func<FrameworkElement> getCell, Func<IInlineEditor> editorBuilder, Thickness padding)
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
