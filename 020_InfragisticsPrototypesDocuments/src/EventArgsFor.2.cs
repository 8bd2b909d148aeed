using System;

namespace Infragistics.Prototypes.Documents
{
    /// <summary>
    /// Event argument data carrying a single value.
    /// </summary>
    /// <typeparam name="T">Type of the carried value.</typeparam>
    public class EventArgsFor<T> : EventArgs
    {
        /// <summary>
        /// Creates a <see cref="EventArgsFor{T}"/>.
        /// </summary>
        /// <param name="value">The value carried by the event.</param>
        public EventArgsFor(T value)
        {
            // The setter is private, so the value is fixed for the life of the args.
            Value = value;
        }

        /// <summary>
        /// The value carried by the event.
        /// </summary>
        public T Value { get; private set; }
    }
}
