using System;

namespace Infragistics.Models.Data 
{
    /// <summary>
    /// Provides event data for property changed events.
    /// </summary>
    /// <seealso cref="DataObject.PropertyChanged"/>
    public class DataPropertyChangedEventArgs : EventArgs
    {

        #region Fields

        private readonly DataProperty _property;
        private readonly object _oldValue;
        /// <summary>
        /// This field is not readonly because the calculated subclass fills it in on first read.
        /// </summary>
        private object _newValue;

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Initializes a new <see cref="DataPropertyChangedEventArgs"/> instance.
        /// </summary>
        /// <param name="property">The property that changed.</param>
        /// <param name="oldValue">The previous value.</param>
        /// <param name="newValue">The new value.</param>
        public DataPropertyChangedEventArgs(DataProperty property, object oldValue, object newValue)
        {
            _property = property;
            _oldValue = oldValue;
            _newValue = newValue;
        }

        /// <summary>
        /// Creates an event argument for a calculated property.
        /// </summary>
        /// <param name="property">The property that was changed.</param>
        /// <param name="oldValue">The previous value.</param>
        /// <param name="newValueFunc">A getter delegate function to retrieve the new value.</param>
        /// <returns>A <see cref="DataPropertyChangedEventArgs"/> object.</returns>
        internal static DataPropertyChangedEventArgs CreateCalculated(DataProperty property, object oldValue, Func<object> newValueFunc)
        {
            return new CalculatedDataPropertyChangedEventArgs(property, oldValue, newValueFunc);
        }

        #endregion // Constructors

        #region Public Properties

        /// <summary>
        /// Gets the property whose value changed.
        /// </summary>
        public DataProperty Property 
        {
            get { return _property; }
        }

        /// <summary>
        /// Gets the value of the <see cref="Property"/> after the change occurred.
        /// </summary>
        public virtual object NewValue 
        {
            get { return _newValue; }
        }

        /// <summary>
        /// Gets the value of the <see cref="Property"/> before the change occurred.
        /// </summary>
        public object OldValue 
        {
            get { return _oldValue; }
        }

        #endregion // Public Properties

        #region Nested Data Structures

        private sealed class CalculatedDataPropertyChangedEventArgs : DataPropertyChangedEventArgs
        {
            private Func<object> _newValueFunc;

            internal CalculatedDataPropertyChangedEventArgs(DataProperty property, object oldValue, Func<object> newValueFunc)
                : base(property, oldValue, null)
            {
                _newValueFunc = newValueFunc;
            }

            /// <summary>
            /// Gets the value of the <see cref="DataPropertyChangedEventArgs.Property"/> after the change occurred.
            /// </summary>
            public override object NewValue
            {
                get
                {
                    // The delegate runs at most once. Its result is cached, and the delegate is
                    // dropped so later reads return the same value even if the source has changed
                    // since.
                    if (_newValueFunc != null)
                    {
                        _newValue = _newValueFunc();
                        _newValueFunc = null;
                    }

                    return _newValue;
                }
            }
        }

        #endregion // Nested Data Structures
    }
}
