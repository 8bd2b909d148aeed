/*
 * Handles cell editing for segmented toggles built on the button bar cell manager. Image content
 * opens an image picker on double-click, and the chosen icon is stored on the current item in a
 * Change icon transaction. The current cell asks for a double-click editor unless the content type
 * is Text.
 */
namespace Infragistics.Prototypes.IOS.Design.Peers
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Prototypes.Controls;
    using Infragistics.Prototypes.Controls.Design;
    using Infragistics.Prototypes.Controls.Design.Editors;
    using Infragistics.Prototypes.Controls.Design.Peers;
    using Infragistics.Prototypes.IOS.Model;
    using ButtonBarItem = Infragistics.Prototypes.IOS.Model.ButtonBarItem;
    using Infragistics.Prototypes.Model.Views.Controls;

    public class SegmentedToggleCellManager : ButtonBarCellManager<SegmentedToggle>
    {
        public SegmentedToggleCellManager(SegmentedToggle control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
        }


        /// <summary>
        /// Created on the first image pick and reused, so the closed handler is subscribed only
        /// once.
        /// </summary>
        private ImageFileIconPicker _imageFileIconPicker;

        #region Methods

        #region IDesignerCellManager overrides

        /// <summary>
        /// Only image content handles the double-click, by opening the picker; a negative
        /// CurrentState or any other content type returns false.
        /// </summary>
        public override bool PerformDoubleClick(Point point, bool alreadyActivated, Action<string, Action> doTx)
        {
            if (this.CurrentState < 0)
                return false;

            switch (this.Control.ContentType)
            {
                case SegmentedToggleContentType.Image:
                    OpenPicker(doTx);
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a cell for the item at CurrentState using the base editor factory; the cell's
        /// editor type tracks ContentType.
        /// </summary>
        public override ICell GetCurrentCell()
        {
            var item = this.Control.Items[this.CurrentState];

            return new SegmentedToggleCell(this, () => (FrameworkElement)Helper.ToVisual(Control),
                                                    () => (FrameworkElement)Helper.ToVisual(item),
                                                    GetEditor(item),
                                                    new Thickness(0));
        }

        protected override ButtonBarItem CreateItem()
        {
            return new SegmentedToggleItem { Text = SR.NewItem };
        }
        #endregion
        #endregion

        #region services
        private void OpenPicker(Action<string, Action> doTx)
        {
            if (_imageFileIconPicker == null)
            {
                _imageFileIconPicker = new ImageFileIconPicker();
                _imageFileIconPicker.PickerClosed += this.IconPickerClosed;
            }

            // Captured when the picker opens, so the icon is applied to this item even if
            // CurrentState changes before a file is picked.
            var toggle = (SegmentedToggleItem)this.Control.Items[this.CurrentState];

            var icon = new Infragistics.Prototypes.Model.Views.Controls.Icon();
            _imageFileIconPicker.PickImage(icon, f =>
            {
                doTx("Change icon", () =>
                {
                    // Applies the picked catalog id, clears Path and sets the icon in one undoable
                    // transaction.
                    icon.CatalogId = f.CatalogId;
                    icon.Path = string.Empty;
                    toggle.Icon = icon;
                });
            });
        }

        private void IconPickerClosed(object sender, EventArgs e)
        {
            // Gives focus back to the design surface once the picker closes.
            Helper.FocusDesignSurface();
        }
        #endregion

        #region Nested types

        private class SegmentedToggleCell : Cell
        {
            private readonly SegmentedToggleCellManager _manager;

            public SegmentedToggleCell(SegmentedToggleCellManager manager, Func<FrameworkElement> getOwnerControl, Func<FrameworkElement> getCell, Func<IInlineEditor> editorBuilder, Thickness padding)
                : base(getOwnerControl, getCell, editorBuilder, padding)
            {
                _manager = manager;
            }

            public override EditorType EditorType
            {
                get
                {
                    // Any content type other than Text needs a double-click to edit; Text uses the
                    // inline editor.
                    if (_manager.Control.ContentType != SegmentedToggleContentType.Text)
                        return EditorType.DoubleClickToEdit;

                    return EditorType.InlineEditor;
                }
            }
        }

        #endregion
    }
}
