/*
 * Lets the designer edit the buttons of a segmented control whose items live in a ContainerList.
 * Text content is edited inline through a SegmentedControlTextPropertyEditor. Image content opens
 * an image picker on double-click, and the chosen icon is applied to the current item inside a
 * transaction. GetCurrentCell returns a cell whose editor type follows the control's ContentType,
 * while CreateCell builds a plain cell for any given item. All lookups index Control.Items with
 * CurrentState.
 */
namespace Infragistics.Prototypes.IOS.Design.Peers
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Prototypes.Controls;
    using Infragistics.Prototypes.Controls.Design;
    using Infragistics.Prototypes.Controls.Design.Editors;
    using Infragistics.Prototypes.Controls.Design.Peers;
    using Infragistics.Prototypes.IOS.Model;
    using ButtonBarItem = Infragistics.Prototypes.IOS.Model.ButtonBarItem;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.IOS.Model.Editors;

    public class SegmentedControlButtonsCellManager : ContainerListMasterCellManager<SegmentedToggle>
    {
        /// <summary>
        /// Created on the first image pick and reused, so the closed handler is attached only once.
        /// </summary>
        private ImageFileIconPicker _imageFileIconPicker;

        public SegmentedControlButtonsCellManager(SegmentedToggle control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
        }
        #region Properties
        /// <summary>
        /// Reads the container from Control cast to SegmentedControlButtons; subclasses override
        /// this for their own model type.
        /// </summary>
        protected override ContainerList ContainerList
        {
            get { return ((SegmentedControlButtons)this.Control).Container; }
        }
        #endregion

        #region Methods

        #region IDesignerCellManager overrides

        /// <summary>
        /// Opens the icon picker and reports the double-click as handled only for image content.
        /// Other content types, or a negative CurrentState, return false.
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
        /// Wraps the current item in a cell whose EditorType is decided by ContentType each time it
        /// is read.
        /// </summary>
        public override ICell GetCurrentCell()
        {
            var item = this.Control.Items[this.CurrentState];

            return new SegmentedControlButtonsCell(this, () => (FrameworkElement)Helper.ToVisual(Control),
                                                    () => (FrameworkElement)Helper.ToVisual(item),
                                                    GetEditor(item),
                                                    new Thickness(0));
        }

        protected override Infragistics.Prototypes.Controls.Design.ICell CreateCell(ButtonBarItem item)
        {
            return new Cell(() => (FrameworkElement)Helper.ToVisual(Control),
                            () => (FrameworkElement)Helper.ToVisual(item),
                            GetEditor(item),
                            new Thickness(0));
        }

        protected override ButtonBarItem CreateItem()
        {
            return new SegmentedToggleItem { Text = SR.NewItem };
        }

        #endregion

        #region Cell manager helper methods
        /// <summary>
        /// Returns a factory, so each call creates a fresh editor for the item.
        /// </summary>
        private Func<IInlineEditor> GetEditor(ButtonBarItem item)
        {
            RadioButton visual = null;

            Action<string> updateVisual = t =>
                {
                    // The RadioButton is resolved from the item at CurrentState on the first text
                    // update and cached for the rest of that editor's life.
                    visual = visual ?? (RadioButton)Helper.ToVisual(Control.Items[this.CurrentState]);

                    if (visual != null)
                        visual.Content = t;
                };

            return () => new SegmentedControlTextPropertyEditor(item,
                                                                ButtonBarItem.TextProperty,
                                                                this.GetCurrentItemTextBlock,
                                                                Helper.ToVisual(Control),
                                                                updateVisual,
                                                                ContainerList.GetContainerFor(item),
                                                                Item.TextProperty);
        }

        private ITextElement GetCurrentItemTextBlock()
        {
            // Uses the element named SelectedContentPresenter inside the current item's visual as
            // the text element the editor works on.
            return new TextBlockElement(FindInVisualTree<TextBlock>(Helper.ToVisual(Control.Items[this.CurrentState]),
                                                                     "SelectedContentPresenter"));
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

            // Captured now, so the picked icon goes to the item that was current when the picker
            // opened, even if the selection moves meanwhile.
            var toggle = (SegmentedToggleItem)this.Control.Items[this.CurrentState];

            var icon = new Infragistics.Prototypes.Model.Views.Controls.Icon();
            _imageFileIconPicker.PickImage(icon, f =>
            {
                // Sets the catalog id from the picked file and clears Path, then assigns the icon,
                // all in one undoable transaction.
                doTx("Change icon", () =>
                {
                    icon.CatalogId = f.CatalogId;
                    icon.Path = string.Empty;
                    toggle.Icon = icon;
                });
            });
        }

        private void IconPickerClosed(object sender, EventArgs e)
        {
            // Returns keyboard focus to the design surface once the picker closes.
            Helper.FocusDesignSurface();
        }
        #endregion

        #region Nested types

        private class SegmentedControlButtonsCell : Cell
        {
            private readonly SegmentedControlButtonsCellManager _manager;

            public SegmentedControlButtonsCell(SegmentedControlButtonsCellManager manager, Func<FrameworkElement> getOwnerControl, Func<FrameworkElement> getCell, Func<IInlineEditor> editorBuilder, Thickness padding)
                : base(getOwnerControl, getCell, editorBuilder, padding)
            {
                _manager = manager;
            }

            public override EditorType EditorType
            {
                get
                {
                    // Any content type other than Text needs a double-click, which
                    // PerformDoubleClick turns into an image pick; text is edited inline.
                    if (_manager.Control.ContentType != SegmentedToggleContentType.Text)
                        return EditorType.DoubleClickToEdit;

                    return EditorType.InlineEditor;
                }
            }
        }

        #endregion
    }
}
