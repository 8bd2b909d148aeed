/*
 * Manages a page control's items as a master list held in the control's container. Each item gets
 * a PageControlButtonsCell, whose EditorType is None and whose editor is a PageEditor. PageEditor
 * holds a Value but its EndEdit does nothing, so items can be added and removed but never
 * text-edited. New items are PageControlItem instances labelled with the localized new-item text.
 */
using System;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Windows;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public class PageControlButtonsCellManager : ContainerListMasterCellManager
    {
        public PageControlButtonsCellManager(ItemsControl<ButtonBarItem, ButtonBarItemEventArgs> control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
            // Turns off the base class's resizing of the control when items are added or removed.
            ResizeControlWhenAddingOrRemovingItems = false;
        }
        protected override ContainerList ContainerList
        {
            get 
            {
                return ((PageControlButtons)Control).Container;
            }
        }

        /// <summary>
        /// The owner and item visuals are looked up through the helper each time these delegates
        /// run, not when the cell is created.
        /// </summary>
        protected override ICell CreateCell(ButtonBarItem item)
        {
            return new PageControlButtonsCell(
                () => (FrameworkElement)Helper.ToVisual(Control), 
                () => (FrameworkElement)Helper.ToVisual(item), 
                () => new PageEditor(), 
                new Thickness(0));
        }

        protected override ButtonBarItem CreateItem()
        {
            return new PageControlItem() { Text = SR.NewItem};
        }

    }
    /// <summary>
    /// Reports no editor type, which keeps the page dots out of inline text editing.
    /// </summary>
    public class PageControlButtonsCell : Cell
    {
        public PageControlButtonsCell(Func<FrameworkElement> getOwnerControl, Func<FrameworkElement> getCell, Func<IInlineEditor> editorBuilder, Thickness padding)
            : base(getOwnerControl, getCell, editorBuilder, padding)
        {
        }

        public override EditorType EditorType
        {
            get { return EditorType.None; }
        }
    }
    public class PageEditor : IInlineEditor
    {
        #region IInlineEditor Members

        public string Value { get; set; }

        public bool AcceptsReturn { get; private set; }

        public bool AcceptsReturnOnShift { get; private set; }

        public bool IsPassword { get; set; }

        /// <summary>
        /// Always reports success without using the text element. Together with the empty EndEdit,
        /// this means no edit ever reaches the model.
        /// </summary>
        public bool TryBeginEdit(ITextElement textBoxUsedForInput)
        {
            return true;
        }

        public void EndEdit(bool propagateValueToModel)
        {
        }

        #endregion
    }
}
