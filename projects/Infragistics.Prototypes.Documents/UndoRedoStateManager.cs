/*
 * Ties pieces of designer UI state to undo and redo. Each manager snapshots a state through
 * GetState and restores it through SetState, and the base DataTransactionStateManager is driven by
 * an adapter over the undo/redo services. One manager covers the selection and another covers the
 * active design peer and its State. Both concrete managers have a static Register that builds an
 * instance and registers it.
 */
using Infragistics.Designers.Input;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents.Services;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Documents
{
    public abstract class UndoRedoStateManager<T> : DataTransactionStateManager<T>
    {
        private readonly DesignerServices _services;

        protected UndoRedoStateManager(DesignerServices services) 
            : base(new UndoRedoServicesDataUndoManager(services.UndoRedoServices))
        {
            _services = services;
        }

        protected DesignerServices Services
        {
            get { return _services; }
        }
    }

    public class UndoRedoSelectionManager : UndoRedoStateManager<DataObject[]>
    {
        public UndoRedoSelectionManager(DesignerServices services)
            : base(services)
        {

        }

        public static void Register(DesignerServices services)
        {
            new UndoRedoSelectionManager(services).Register();
        }

        protected override DataObject[] GetState()
        {
            // ToArray copies the selection, so later selection changes do not alter the snapshot.
            return Services.SelectionServices.Selection.ToArray();
        }

        protected override void SetState(DataObject[] state)
        {
            // Objects failing IsSelectable are dropped; subclasses override it to filter the
            // restored selection.
            Services.SelectionServices.SelectOnly(state.Where(IsSelectable));
        }

        protected virtual bool IsSelectable(DataObject dataObject)
        {
            return true;
        }
    }

    public class UndoRedoDirectManipulationManager : UndoRedoStateManager<System.Tuple<IDesignPeer, object>>
    {
        public UndoRedoDirectManipulationManager(DesignerServices services)
            : base(services)
        {
        }

        public static void Register(DesignerServices services)
        {
            new UndoRedoDirectManipulationManager(services).Register();
        }

        /// <summary>
        /// Null when no design peer is active; otherwise the peer is paired with its State at
        /// capture time.
        /// </summary>
        protected override System.Tuple<IDesignPeer, object> GetState()
        {
            var designPeer = Services.ControlDesignServices.DesignPeer;
            if (designPeer != null)
                return System.Tuple.Create(designPeer, designPeer.State);
            
            return null;
        }

        protected override void SetState(System.Tuple<IDesignPeer, object> state)
        {
            // The saved State is written back into the peer before it becomes the current peer; a
            // null snapshot clears the peer.
            if (state != null)
            {
                var peer = state.Item1;
                peer.State = state.Item2;
                Services.ControlDesignServices.DesignPeer = peer;
            }
            else
            {
                Services.ControlDesignServices.DesignPeer = null;
            }
        }
    }
}
