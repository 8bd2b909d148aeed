/*
 * Cell manager for the iOS 7 page control buttons. Containers come from the PageControlButtons
 * model's Container, and new items are page-control items titled SR.NewItem. Each cell is the
 * item's own visual paired with the no-op PageEditor, so a cell can be selected and moved but its
 * text is not edited inline.
 */
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.IOS.Model;
using System.Windows;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.IOS.Design.Peers.IOS7
{
    public class PageControlButtonsCellManager : ContainerListMasterCellManager
    {
        #region Constructor

        public PageControlButtonsCellManager(ItemsControl<ButtonBarItem, ButtonBarItemEventArgs> control,
          IDesignManagerHelper helper, IControlDesignPeerFactory factory) : base(control, helper, factory)
        {
            ResizeControlWhenAddingOrRemovingItems = false;
        }

        #endregion

        #region Properties

        protected override Infragistics.Prototypes.IOS.Model.ContainerList ContainerList
        {
            // Casts on every read, so the control must be a PageControlButtons model.
            get { return ((Model.IOS7.PageControlButtons)Control).Container; }
        }

        #endregion

        #region Cells

        protected override ICell CreateCell(ButtonBarItem item)
        {
            return new PageControlButtonsCell(
                getOwnerControl: () => (FrameworkElement)Helper.ToVisual(Control),
                getCell: () => (FrameworkElement)Helper.ToVisual(item),
                editorBuilder: () => new PageEditor(),
                padding: new Thickness(0));
        }

        protected override ButtonBarItem CreateItem()
        {
            return new Model.IOS7.PageControlItem { Text = SR.NewItem };
        }

        #endregion
    }
}
