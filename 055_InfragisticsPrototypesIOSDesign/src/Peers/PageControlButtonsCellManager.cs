/*
 * Provides the design-time cell manager for page-control buttons, built on the container-list
 * master cell logic. Items come from the control's Container list. Each button item is wrapped in
 * a PageControlButtonsCell whose owner and item visuals are looked up through the helper only when
 * the cell asks for them. New entries are PageControlItem objects titled with the localized
 * new-item text. The cell reports a custom editor type and is built with a PageEditor, whose begin
 * call returns true and whose end call does nothing.
 */
using System;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public class PageControlButtonsCellManager : ContainerListMasterCellManager<PageControlButtons>
    {
        public PageControlButtonsCellManager(PageControlButtons control, IDesignManagerHelper helper, IControlDesignPeerFactory factory) : base(control, helper, factory)
        {
            // Adding or removing a page item leaves the control's own size unchanged.
            ResizeControlWhenAddingOrRemovingItems = false;
        }

        protected override ContainerList ContainerList
        {
            get { return Control.Container; }
        }

        /// <summary>
        /// The visuals are passed as lambdas, so they are resolved at the time the cell uses them
        /// rather than when it is created; padding is zero on every side.
        /// </summary>
        protected override ICell CreateCell(ButtonBarItem item)
        {
            return new PageControlButtonsCell(
                    () => (FrameworkElement)Helper.ToVisual(Control),
                    () => (FrameworkElement)Helper.ToVisual(item),
                    () => new PageEditor(),
                    new Thickness(0)
                );
        }

        protected override ButtonBarItem CreateItem()
        {
            return new PageControlItem() { Text = SR.NewItem };
        }

    }

    public class PageControlButtonsCell : Cell
    {
        public PageControlButtonsCell(Func<FrameworkElement> getOwnerControl, Func<FrameworkElement> getCell, Func<IInlineEditor> editorBuilder, Thickness padding) : base(getOwnerControl, getCell, editorBuilder, padding)
        {
        }
 
        /// <summary>
        /// Custom, rather than a text editor type, tells the cell infrastructure to use the editor
        /// built by the supplied factory.
        /// </summary>
        public override EditorType EditorType
        {
            get
            {
                return EditorType.Custom;
            }
        }
    }

    public class PageEditor : IInlineEditor
    {
        public string Value { get; set; }
        public bool AcceptsReturn { get; private set; }
        public bool AcceptsReturnOnShift { get; private set; }
        public bool IsPassword { get; set; }

        /// <summary>
        /// Reports that editing could begin for any input; the given text element is not read.
        /// </summary>
        public bool TryBeginEdit(ITextElement textBoxUsedForInput)
        {
            return true;
        }

        public void EndEdit(bool propagateValueToModel)
        {
        }
    }

}
