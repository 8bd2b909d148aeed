/*
 * Maps adapted objects to created adapters in a ConditionalWeakTable, so an entry does not keep
 * its adapted object alive; Clear swaps in a fresh table rather than removing entries.
 */
using System.Runtime.CompilerServices;

namespace Infragistics.Models.Data.Adapters
{
    internal class AdapterCache
    {
        private ConditionalWeakTable<object, object> _createdAdapters =
            new ConditionalWeakTable<object, object>();

        public void Add(object adaptedObject, object adapter)
        {
            _createdAdapters.Add(adaptedObject, adapter);
        }

        public void Clear()
        {
            _createdAdapters = new ConditionalWeakTable<object, object>();
        }

        public bool TryGetValue(object adaptedObject, out object adapter)
        {
            return _createdAdapters.TryGetValue(adaptedObject, out adapter);
        }
    }
}
