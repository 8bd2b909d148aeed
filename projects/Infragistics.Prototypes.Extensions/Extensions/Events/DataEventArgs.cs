/*
 * Event arguments that carry a single value of any type, set once in the constructor and exposed
 * read-only through Value.
 */
using System;

namespace Infragistics.Prototypes.Extensions.Events {

    public class DataEventArgs<TData> : EventArgs {

        #region fields

        readonly TData _value;

        #endregion

        #region constructors

        public DataEventArgs( TData value ) {
            _value = value;
        }

        #endregion

        #region public protperties

        public TData Value {
            get {
                return _value;
            }
        }

        #endregion

    }

}
