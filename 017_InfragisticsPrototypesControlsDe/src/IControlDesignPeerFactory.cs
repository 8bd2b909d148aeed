using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Controls.Design
{
    /// <summary>
    /// Able to obtain design peers for the an object.
    /// </summary>
    public interface IControlDesignPeerFactory
    {
        /// <summary>
        /// Gets the design peer for the specified object.
        /// </summary>
        /// <typeparam name="TPeer">The type of peer to return.</typeparam>
        /// <param name="control">The control to get the peer for.</param>
        TPeer GetPeer<TPeer>(DataObject control) where TPeer: class;
    }
}
