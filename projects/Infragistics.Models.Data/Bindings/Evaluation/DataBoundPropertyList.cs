/*
 * Growable list of DataBoundProperty entries, unique by owner type and property name. Sources can
 * be cleared while the entries stay, either for all entries or only for given sources. An entry
 * whose source is null is dropped when its property is next written.
 */
namespace Infragistics.Models.Data.Bindings.Evaluation
{
    internal class DataBoundPropertyList
    {
        private DataBoundProperty[] _list;
        private int _count;

        public DataBoundPropertyList(int capacity)
        {
            _list = new DataBoundProperty[capacity];
        }

        public int Count
        {
            get { return _count; }
        }

        public DataBoundProperty this[int index]
        {
            get { return _list[index]; }
        }

        public void Add(System.Type extensionPropertyOwner, string propertyName, IEvaluationSource source)
        {
            var count = _count;

            // Do not add if already exists, just update the source
            for (var i = 0; i < count; i ++)
            {
                if (_list[i].ExtensionPropertyOwner == extensionPropertyOwner &&
                    _list[i].PropertyName == propertyName)
                {
                    // A repeated owner and name pair replaces the earlier source, so the list
                    // never holds duplicates.
                    _list[i].Source = source;
                    return;
                }
            }

            // A full list doubles its capacity, for example from 4 to 8. Entries are set through
            // the array element so the struct is changed in place.
            if (count == _list.Length)
            {
                // Expand
                var list = new DataBoundProperty[_list.Length * 2];

                System.Array.Copy(_list, 0, list, 0, _list.Length);

                _list = list;
            }

            _list[count].ExtensionPropertyOwner = extensionPropertyOwner;
            _list[count].PropertyName = propertyName;
            _list[count].Source = source;
            _count++;
        }

        public void NotifyValueWritten(DataProperty property)
        {
            var count = _count;

            for (var i = 0; i < count; i++)
            {
                // Only an entry whose source was cleared is removed, and at most one per call. The
                // last entry moves into its slot, so order is not kept.
                if (_list[i].Source == null && _list[i].HasProperty(property))
                {
                    var lastIndex = _count - 1;

                    _list[i] = _list[lastIndex];
                    _list[lastIndex].Clear();
                    _count--;
                    return;
                }
            }
        }

        public bool HasBindingValue(DataProperty property)
        {
            var count = _count;

            for (var i = 0; i < count; i++)
            {
                var value = _list[i];

                // Entries match whether or not their source is null.
                if (value.HasProperty(property))
                {
                    return true;
                }
            }

            return false;
        }

        public void RemoveDependecies()
        {
            var count = _count;

            for (var i = 0; i < count; i++)
            {
                // Entries stay with no source, so HasBindingValue still finds them until
                // NotifyValueWritten removes them.
                _list[i].Source = null;
            }
        }

        public void RemoveDependecies(object source1, object source2)
        {
            var count = _count;

            for (var i = 0; i < count; i++)
            {
                // Compares references against either argument and keeps non-matching sources.
                if (_list[i].Source == source1 ||
                    _list[i].Source == source2)

                {
                    _list[i].Source = null;
                }
            }
        }
    }
}
