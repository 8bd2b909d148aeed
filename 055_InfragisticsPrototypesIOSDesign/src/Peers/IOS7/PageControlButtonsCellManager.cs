/*
 * Specialises the container-list cell manager for PageControlButtons. The container list is the
 * model control's Container, and the control is never resized when items change. Each cell uses
 * the Background editor type with a PageEditor, which changes no text. New items are
 * PageControlItem instances given the default new-item text.
 */
using System;
using System.Windows;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.IOS.Design.Editors;
using Infragistics.Prototypes.IOS.Model.IOS7;
using Infragistics.Prototypes.IOS.Model;
using PageControlButtons = Infragistics.Prototypes.IOS.Model.IOS7.PageControlButtons;

namespace Infragistics.Prototypes.IOS.Design.Peers.IOS7
{
    public class PageControlButtonsCellManager : ContainerListMasterCellManager<PageControlButtons>
    {
        public PageControlButtonsCellManager(PageControlButtons control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
            // With this off, inserts and deletes keep the control's bounds, and swaps restore it
            // to false.
            ResizeControlWhenAddingOrRemovingItems = false;
        }

        protected override ContainerList ContainerList
        {
            // Control is cast to the model-namespace PageControlButtons to reach its Container.
            get { return ((Infragistics.Prototypes.IOS.Model.PageControlButtons)Control).Container; }
        }

        protected override ICell CreateCell(ButtonBarItem item)
        {
            Func<FrameworkElement> getCell = () => (FrameworkElement)Helper.ToVisual(item);
            Func<FrameworkElement> getOwnerVisual = () => (FrameworkElement)Helper.ToVisual(Control);
            // PageEditor accepts every edit and writes nothing, so page cells are not text-edited.
            Func<IInlineEditor> editorBuilder = () => new PageEditor();
            return new PageControlButtonsCell(getOwnerVisual, getCell, editorBuilder, new Thickness());
        }

        protected override ButtonBarItem CreateItem()
        {
            // New items are PageControlItem, so each item added to the buttons has that type.
            var item = new PageControlItem();
            item.Text = SR.NewItem;

            return item;
        }
    }
}
