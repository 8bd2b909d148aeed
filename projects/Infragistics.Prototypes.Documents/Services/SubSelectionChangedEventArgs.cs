/*
 * Carries the old and new sub-selection objects of one change; both are fixed at construction and
 * may be null, because the constructor does not check them.
 */
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Services
{
    public class SubSelectionChangedEventArgs : System.EventArgs {
        private readonly DataObject _oldSubSelection;
        private readonly DataObject _newSubSelection;

        public SubSelectionChangedEventArgs(DataObject oldSubSelection, DataObject newSubSelection) {
            this._oldSubSelection = oldSubSelection;
            this._newSubSelection = newSubSelection;
        }

        public DataObject OldSubSelection {
            get {
                return this._oldSubSelection;
            }
        }

        public DataObject NewSubSelection {
            get {
                return this._newSubSelection;
            }
        }
    }
}
