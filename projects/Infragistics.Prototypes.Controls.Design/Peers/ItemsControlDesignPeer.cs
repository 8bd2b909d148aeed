/*
 * Design-time resize peer for an items control. Before the normal view-element resize runs, it
 * asks the viewbox services to size the content of each editable child container for the new
 * bounds. It passes along the first non-default content padding found among the children.
 */
using System.Linq;
using System.Windows;
using Infragistics.Prototypes.Controls.Design.Services;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
    public class ItemsControlDesignPeer : ViewElementDesignPeer
    {
        //
        // PROPERTIES
        //
        private readonly IItemsControl _itemsControl;
        private readonly IViewboxServices _services;

        //
        // CONSTRUCTOR(S)
        //
        public ItemsControlDesignPeer(IItemsControl itemsControl, IDesignManagerHelper helper, BootstrapBoxEditor editor)
            : base(itemsControl as ViewElement, helper, editor)
        {
            _itemsControl = itemsControl;
            _services = helper.GetService<IViewboxServices>();
        }

        //
        // METHODS
        //

        #region IResizePeer Members

        public override void Resize(Bounds oldBounds, Bounds newBounds, InteractiveOperation operation)
        {
            // Holds a Thickness despite its name: the content padding of the first child
            // ViewElement whose padding is not the default, or default(Thickness) if none has one.
            var itemsContainer = _itemsControl.Children
                .OfType<ViewElement>()
                    .Select(x => ContainerDesignMetadata.GetContentPadding(x))
                        .Where(p => p != default(Thickness))
                .FirstOrDefault();

            foreach (var child in _itemsControl.Children.OfType<IEditableContainer>())
            {
                _services.SetContentSizeForNewBounds(child, oldBounds, newBounds, itemsContainer);
            }

            // Children are resized first, and then the control's own bounds are changed through
            // the base peer.
            base.Resize(oldBounds, newBounds, operation);
        }

        #endregion
    }
}
