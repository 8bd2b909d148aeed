/*
 * Event arguments that carry one typed value, set at construction and read-only afterwards.
 */
using System;

namespace Infragistics.Prototypes.Documents
{
    public class EventArgsFor<T> : EventArgs
    {
        public EventArgsFor(T value)
        {
            this.Value = value;
        }

        public T Value { get; private set; }
    }
}
