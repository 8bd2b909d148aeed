/*
 * Growable array of DataDependency entries, each pairing a member name with a source object. The
 * source is an IEvaluationSource, a DataCollectionDependencyHandler, or a DataBoundPropertyList.
 * When that list exists it sits in slot 0 under the #bind name, and the removal methods keep it
 * there, only clearing sources inside it. Static helpers run updates over any array and count,
 * removals move the last entry into the freed slot, and growth doubles the array.
 */
namespace Infragistics.Models.Data.Bindings.Evaluation
{
    internal class DataDependencyList
    {
        #region Constants

        /// <summary>
        /// Member name of the slot-0 entry that holds the DataBoundPropertyList.
        /// </summary>
        public const string BoundPropertiesMemberName = "#bind";
        /// <summary>
        /// Member name under which AddCollectionDependency stores handlers.
        /// </summary>
        public const string CollectionDependencyMemberName = "#col";

        #endregion //Constants

        #region Fields

        private DataDependency[] _array;

        private int _count;

        #endregion //Fields

        #region Constructor

        public DataDependencyList(int capacity)
        {
            _array = new DataDependency[capacity];
        }

        #endregion //Constructor

        #region Properties
        public int Count
        {
            get { return _count; }
        }

        /// <summary>
        /// Exposes the backing array; only the first Count entries are in use, and growth replaces
        /// the array.
        /// </summary>
        public DataDependency[] Array
        {
            get { return _array; }
        }
        #endregion //Properties

        #region Internal methods

        /// <summary>
        /// Looks only at the first count entries. For each one with the given member name whose
        /// source is an IEvaluationSource, a forced update first unbinds it if it is
        /// IDataUnbindable, then calls Update.
        /// </summary>
        public static void UpdateEvaluationSources(DataDependency[] array, int count, string memberName, bool forceUpdate)
        {
            for (int i = 0; i < count; i++)
            {
                if (array[i].MemberName == memberName)
                {
                    var evaluationSource = array[i].Source as IEvaluationSource;

                    if (evaluationSource != null)
                    {
                        if (forceUpdate)
                        {
                            IDataUnbindable unbindable = evaluationSource as IDataUnbindable;

                            if (unbindable != null)
                            {
                                unbindable.Unbind();
                            }
                        }

                        evaluationSource.Update();
                    }
                }
            }
        }

        public static void UpdateCollectionDependencies(DataDependency[] array, int count, IDataCollection collection, DataCollectionChangedAction action, object oldItem, int oldStartingIndex, bool oldItemArray, object newItem, int newStartingIndex, bool newItemArray)
        {
            for (int i = 0; i < count; i++)
            {
                // The member name is not checked: any entry whose source is a collection handler
                // is called with every change argument.
                var handler = array[i].Source as DataCollectionDependencyHandler;

                if (handler != null)
                {
                    handler(collection, action, oldItem, oldStartingIndex, oldItemArray, newItem, newStartingIndex, newItemArray);
                }
            }
        }

        /// <summary>
        /// Copies into a new array of the given length, and CopyTo throws ArgumentException if that
        /// is shorter than the current array. Count stays the same.
        /// </summary>
        public void CreateNewArray(int length)
        {
            var array = new DataDependency[length];

            _array.CopyTo(array, 0);

            _array = array;
        }

        public bool HasCollectionDependencies()
        {
            var count = _count;

            for (var i = 0; i < count; i++)
            {
                if (_array[i].Source is DataCollectionDependencyHandler)
                    return true;
            }

            return false;
        }

        public bool HasDependency(string memberName)
        {
            int count = _count;

            for (int i = 0; i < count; i++)
            {
                if (_array[i].MemberName == memberName)
                {
                    return true;
                }
            }

            return false;
        }

        public void Add(string memberName, object source)
        {
            int count = _count;

            for (int i = 0; i < count; i++)
            {
                // A pair with the same source reference and member name is added only once; the
                // same source under another name is a separate entry.
                if (_array[i].Source == source &&
                    _array[i].MemberName == memberName)
                {
                    return;
                }
            }

            if (count == _array.Length)
            {
                Expand();
            }

            _array[count].MemberName = memberName;
            _array[count].Source = source;
            _count++;
        }

        public void RemoveDependencies()
        {
            var count = _count;
            var index = 0;

            if (count > 0)
            {
                // Only slot 0 can hold the bound property list. It is kept with its sources
                // cleared, so Count drops to 1 instead of 0.
                var boundPropertyList = _array[0].Source as DataBoundPropertyList;

                if (boundPropertyList != null)
                {
                    boundPropertyList.RemoveDependecies();

                    index = 1;
                }
            }

            for (var i = index; i < count; i++)
            {
                _array[i].Clear();
            }

            _count = index;
        }

        public void RemoveDependenciesWithSource(object source1, object source2)
        {
            var count = _count;
            var index = 0;

            if (index < count)
            {
                var boundPropertyList = _array[index].Source as DataBoundPropertyList;

                if (boundPropertyList != null)
                {
                    boundPropertyList.RemoveDependecies(source1, source2);
                    index++;
                }
            }

            // Index advances only when nothing was removed, because a removal moves the last entry
            // into the current slot and that entry must be checked too. For example, with [X from
            // source1, Y, Z from source2], Z moves into slot 0 and is removed, then Y moves in and
            // stays.
            while (index < _count)
            {
                if (_array[index].Source == source1 ||
                    _array[index].Source == source2)
                {
                    var lastIndex = _count - 1;

                    _array[index] = _array[lastIndex];
                    _array[lastIndex].Clear();
                    _count--;
                }
                else
                {
                    index++;
                }
            }
        }

        public void AddCollectionDependency(DataCollectionDependencyHandler handler)
        {
            Add(CollectionDependencyMemberName, handler);
        }

        public bool RemoveCollectionDependency(DataCollectionDependencyHandler handler)
        {
            var count = _count;

            for (var i = 0; i < count; i++)
            {
                var eventHandler = _array[i].Source as DataCollectionDependencyHandler;

                // Delegates compare by equality, so an equal handler added separately also
                // matches.
                if (eventHandler == handler)
                {
                    _count--;

                    // Removing the last entry only clears it; otherwise the last entry moves into
                    // the freed slot.
                    if (i == _count)
                    {
                        _array[i].Clear();
                    }
                    else
                    {
                        _array[i] = _array[_count];
                        _array[_count].Clear();
                    }

                    return true;
                }
            }

            return false;
        }

        public DataBoundPropertyList GetBoundPropertyList(bool createIfNotExists)
        {
            // Only slot 0 is checked, since the list is always inserted there.
            if (_array.Length > 0)
            {
                var list = _array[0].Source as DataBoundPropertyList;

                if (list != null)
                {
                    return list;
                }
            }

            if (createIfNotExists)
            {
                // New lists start with room for 4 properties.
                var list = new DataBoundPropertyList(4);
                
                if (_count == _array.Length)
                {
                    Expand();
                }

                if (_count > 0)
                {
                    // Existing entries shift up one slot so the list can take slot 0; the capacity
                    // check above guarantees the room.
                    System.Array.Copy(_array, 0, _array, 1, _count);
                }

                _array[0].MemberName = BoundPropertiesMemberName;
                _array[0].Source = list;
                _count++;

                return list;
            }

            return null;
        }
        #endregion //Internal methods

        #region Private methods
        private void Expand()
        {
            // Doubles capacity, for example from 4 to 8.
            DataDependency[] newArray = new DataDependency[_array.Length * 2];

            System.Array.Copy(_array, 0, newArray, 0, _array.Length);

            _array = newArray;
        }
        #endregion //Private methods
    }
}
