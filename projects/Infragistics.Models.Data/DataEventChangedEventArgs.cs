using System;

namespace Infragistics.Models.Data
{
    /// <summary>
    /// Provides data for the EventChanged event.
    /// </summary>
    public class DataEventChangedEventArgs : EventArgs
    {
        #region Member Variables

        /// <summary>
        /// Fixed at construction. Listeners read it to learn whether the event is empty and no one
        /// is listening.
        /// </summary>
        private readonly bool _isEmpty;

        #endregion // Member Variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the DataEventChangedEventArgs class.
        /// </summary>
        public DataEventChangedEventArgs(bool isEmpty)
            : base()
        {
            _isEmpty = isEmpty;
        }

        #endregion // Constructor

        #region Properties

        #region IsEmpty

        /// <summary>
        /// Returns whether the event is empty and nobody is listening.
        /// </summary>
        public bool IsEmpty
        {
            get { return _isEmpty; }
        }

        #endregion // IsEmpty
        #endregion // Properties
    }
}
