/*
 * Resize peer that writes new bounds straight to a list item's ListItemContent and reads its
 * bounds back from it. Reset does nothing.
 */
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Controls.Design.Services;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
    public class ListItemDesignPeer : IResizePeer
    {
        //
        // PROPERTIES
        //
        private readonly ListItemContent _item;
        private readonly IViewboxServices _services;

        //
        // CONSTRUCTOR(S)
        //
        public ListItemDesignPeer(ListItem item, IDesignManagerHelper helper)
        {
            _item = item.Content as ListItemContent;
            _services = helper.GetService<IViewboxServices>();
        }

        //
        // METHODS
        //

        #region IResizePeer Members

        void IResizePeer.Reset()
        {
        }

        void IResizePeer.Resize(Bounds oldBounds, Bounds newBounds, InteractiveOperation operation)
        {
            var widthChanged = oldBounds.Width != newBounds.Width;
            var heightChanged = oldBounds.Height != newBounds.Height;
            // The auto-size flags are kept only along an axis whose size did not change. For
            // example, a width change from 100 to 120 turns off AutoWidth so the explicit width
            // holds, while an unchanged height keeps its AutoHeight flag.
            var bounds = newBounds.ResizeTo(newBounds.Width, newBounds.Height, !widthChanged && newBounds.AutoWidth, !heightChanged && newBounds.AutoHeight);
            _item.SetBounds(bounds);
        }

        Bounds IResizePeer.GetBounds()
        {
            return _item.GetBounds();
        }

        #endregion
    }
}
