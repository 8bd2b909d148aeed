using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Controls.Design
{
    /// <summary>
    /// Base interface for all control behaviors.
    /// </summary>
    public interface IDesignPeer
    {
        /// <summary>
        /// Gets the control that this behavior is related to.
        /// </summary>
        DataObject Control
        {
            get;
        }

        /// <summary>
        /// Gets or sets state information for this peer.
        /// </summary>
        object State
        {
            // The peer's state is stored as an untyped object, so each peer casts it back to its
            // own type; TabCellManager, for example, treats it as a tab index.
            get;
            set;
        }

        /// <summary>
        /// Indicates that this peer is now active.
        /// </summary>
        void Activate();

        /// <summary>
        /// Indicates that this peer is no longer active.
        /// </summary>
        void Deactivate();
    }
}
