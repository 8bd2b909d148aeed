/*
 * Keeps a process-wide record of which dependency arrays are being walked by an update, so that
 * adding or removing dependencies while a walk runs does not disturb it. Callers bracket a walk
 * with BeginUpdateDependencies and EndUpdateDependencies, passing the same array to both and
 * calling UpdateDependencies in between, which checks that the array is registered. The first
 * array in flight takes the head slot through a lock-free compare-exchange. Further arrays,
 * including the same array begun again by a nested walk, go into the tail array under a lock.
 * Register and unregister methods consult IsUpdating first and, if the current array is
 * registered, have the list switch to a new array before changing it.
 */
using System;
using System.Threading;

namespace Infragistics.Models.Data.Bindings.Evaluation
{
    internal class DataDependencyManager
    {
        public static void RegisterDependency(string memberName, IEvaluationSource source, ref DataDependencyList dependencies)
        {
            // Must run before Add: it may create the list, which is why the list is passed by ref,
            // or move the list off an array that is currently being updated.
            PrepareToAdd(ref dependencies);
            dependencies.Add(memberName, source);
        }

        public static void UnregisterDependencies(DataDependencyList dependencies)
        {
            if (dependencies != null) 
            {
                PrepareToRemove(dependencies);
                dependencies.RemoveDependencies();
            }           
        }

        /// <summary>
        /// Unregisters the source dependencies.
        /// </summary>
        /// <param name="dependencies">The dependencies.</param>
        /// <param name="source1">The source1.</param>
        /// <param name="source2">The source2.</param>
        public static void UnregisterDependencies(IEvaluationSource source1, IEvaluationSource source2, DataDependencyList dependencies)
        {
            if (dependencies != null)
            {
                PrepareToRemove(dependencies);
                dependencies.RemoveDependenciesWithSource(source1, source2);
            }
        }

        public static void RegisterBoundProperty(Type extensionPropertyOwner, string propertyName, IEvaluationSource source, ref DataDependencyList dependencies)
        {
            PrepareToAdd(ref dependencies);
            // Passing true here lets the bound-property list be obtained for adding; the read
            // paths below pass false and treat a null result as having no bound properties.
            var boundProperties = dependencies.GetBoundPropertyList(true);
            boundProperties.Add(extensionPropertyOwner, propertyName, source);
        }

        public static bool HasBindingValue(DataProperty property, DataDependencyList dependencies)
        {
            if (dependencies != null)
            {
                var boundProperties = dependencies.GetBoundPropertyList(false);
                if (boundProperties != null)
                {
                    return boundProperties.HasBindingValue(property);
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether the specified cached object has collection dependencies.
        /// </summary>
        /// <param name="dependencies">Dependency list.</param>
        /// <returns>
        /// 	<c>true</c> if the specified instance has collection dependencies; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasCollectionDependencies(DataDependencyList dependencies)
        {
            return dependencies != null && dependencies.HasCollectionDependencies();
        }

        /// <summary>
        /// Notifies to the bindings that value for <paramref name="property"/> property is written by external code.
        /// </summary>
        /// <param name="property">The property.</param>
        public static void NotifyValueWritten(DataProperty property, DataDependencyList dependencies)
        {
            // Calculated properties are skipped, so only writes to non-calculated properties reach
            // the bound properties.
            if (dependencies != null && !property.IsCalculated)
            {
                var boundProperties = dependencies.GetBoundPropertyList(false);
                if (boundProperties != null)
                {
                    boundProperties.NotifyValueWritten(property);
                }
            }
        }

        /// <summary>
        /// Registers a collection dependency.
        /// </summary>
        /// <param name="handler">Handler to register.</param>
        public static void RegisterCollectionDependency(DataCollectionDependencyHandler handler, ref DataDependencyList dependencies)
        {
            PrepareToAdd(ref dependencies);
            dependencies.AddCollectionDependency(handler);
        }

        /// <summary>
        /// Unregisters a previously registered collection dependency.
        /// </summary>
        /// <param name="handler">Handler to unregister.</param>
        public static bool UnregisterCollectionDependency(DataCollectionDependencyHandler handler, DataDependencyList dependencies)
        {
            if (dependencies != null)
            {
                PrepareToRemove(dependencies);
                return dependencies.RemoveCollectionDependency(handler);
            }
            return false;
        }
        
        public static DataDependency[] BeginUpdateDependencies(DataDependencyList dependencies, out int count)
        {
            if (dependencies != null)
            {
                // The array and count are captured now. The caller walks this snapshot and must
                // hand the same array back to EndUpdateDependencies, as ObserverObject does in a
                // finally block.
                DataDependency[] array = dependencies.Array;
                count = dependencies.Count;

                // Fast path: if no array holds the head slot, this one takes it without locking.
                // Otherwise the check is repeated under the lock, since the head may have been
                // freed in the meantime, before appending to the tail.
                if (Interlocked.CompareExchange(ref _UpdatingDependenciesHead, array, null) != null)
                {
                    lock (_UpdatingDependenciesSync)
                    {
                        if (Interlocked.CompareExchange(ref _UpdatingDependenciesHead, array, null) != null)
                        {
                            // When the tail is full it grows by doubling, for example from 12 to
                            // 24 slots.
                            if (_UpdatingDependenciesTailCount >= _UpdatingDependenciesTail.Length)
                            {
                                ExpandUpdatingDependenciesTail();
                            }
                            _UpdatingDependenciesTail[_UpdatingDependenciesTailCount++] = array;
                        }
                    }
                }
                return array;
            }
            count = 0;
            return null;
        }

        public static void EndUpdateDependencies(DataDependency[] array)
        {
            // If the array is the head, clearing the head is enough. Otherwise the retry under the
            // lock covers the head being released between checks, and only then is the tail
            // searched.
            if (array != null && Interlocked.CompareExchange(ref _UpdatingDependenciesHead, null, array) != array)
            {
                lock (_UpdatingDependenciesSync)
                {
                    if (Interlocked.CompareExchange(ref _UpdatingDependenciesHead, null, array) != array)
                    {
                        // Removal from the tail does not keep order: the last entry is taken out
                        // and, if it is not the array being ended, moved into the found slot.
                        // Example: tail [A, B, C] with count 3, ending A: last is C, slot 2 is
                        // cleared, A is found at 0 and replaced by C, leaving [C, B] with count 2.
                        int i = _UpdatingDependenciesTailCount - 1;
                        DataDependency[] last = _UpdatingDependenciesTail[i];
                        _UpdatingDependenciesTail[i] = null;
                        if (last == array)
                        {
                            --_UpdatingDependenciesTailCount;
                        }
                        else
                        {
                            for (int j = _UpdatingDependenciesTailCount - 1; j >= 0; j--)
                            {
                                if (_UpdatingDependenciesTail[j] == array)
                                {
                                    _UpdatingDependenciesTail[j] = last;
                                    --_UpdatingDependenciesTailCount;
                                    return;
                                }
                            }
                            // Reached when the array was never registered by
                            // BeginUpdateDependencies or has already been ended.
                            throw new InvalidOperationException(SR.DependencyListNotMarkedToUpdate);
                        }
                    }
                }
            }
        }

        public static void UpdateDependencies(DataDependency[] array, int count, string memberName)
        {
            UpdateDependencies(array, count, memberName, false);
        }

        public static void UpdateDependencies(DataDependency[] array, int count, string memberName, bool forceUpdate)
        {
            // Ensures the array being walked is registered, so that concurrent adds or removes
            // move the list to a new array instead of changing this one.
            DataContract.Requires(IsUpdating(array), "the dependency list was not marked to be updated. BeginUpdateDependencies must be called before.");
            DataDependencyList.UpdateEvaluationSources(array, count, memberName, forceUpdate);
        }

        private static void PrepareToAdd(ref DataDependencyList dependencies)
        {
            if (dependencies == null)
            {
                // On first use the list is created with room for four dependencies.
                dependencies = new DataDependencyList(4);
            }
            else
            {
                DataDependency[] array = dependencies.Array;
                if (IsUpdating(array))
                {
                    // Only a registered array triggers this. The list is then given a new array
                    // one slot longer than its current length, and the registered array stays as
                    // the one the in-progress update walks.
                    dependencies.CreateNewArray(array.Length + 1);
                }
            }
        }

        private static void PrepareToRemove(DataDependencyList dependencies)
        {
            DataDependency[] array = dependencies.Array;
            if (IsUpdating(array))
            {
                dependencies.CreateNewArray(dependencies.Array.Length + 1);
            }
        }
        
        private static bool IsUpdating(DataDependency[] array)
        {
            // Unlocked fast check: with nothing registered, no array can be updating, so the
            // common case avoids taking the lock.
            if (_UpdatingDependenciesHead == null && _UpdatingDependenciesTailCount == 0)
            {
                return false;
            }
            lock (_UpdatingDependenciesSync)
            {
                // The same array can sit both in the head and in the tail when walks nest; any
                // match is enough.
                if (_UpdatingDependenciesHead == array)
                {
                    return true;
                }
                for (int i = 0; i < _UpdatingDependenciesTailCount; i++)
                {
                    if (_UpdatingDependenciesTail[i] == array)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static void ExpandUpdatingDependenciesTail()
        {
            DataDependency[][] array = new DataDependency[_UpdatingDependenciesTail.Length * 2][];
            _UpdatingDependenciesTail.CopyTo(array, 0);
            _UpdatingDependenciesTail = array;
        }

        private static readonly object _UpdatingDependenciesSync = new object();
        /// <summary>
        /// Overflow slots for arrays registered while the head is taken; only entries below
        /// _UpdatingDependenciesTailCount are live.
        /// </summary>
        private static DataDependency[][] _UpdatingDependenciesTail = new DataDependency[12][];
        /// <summary>
        /// Declared as object so it can be used with Interlocked.CompareExchange on object
        /// references; it holds the first registered array, or null.
        /// </summary>
        private static object _UpdatingDependenciesHead;
        private static int _UpdatingDependenciesTailCount;
    }
}
