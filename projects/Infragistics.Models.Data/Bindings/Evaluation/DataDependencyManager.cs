/*
 * Tracks which DataDependency arrays are being iterated. Before each add or remove, a list whose
 * array is in use is asked for a new array. Marking state is static and shared across threads. One
 * array sits in a head slot that is claimed and released with Interlocked.CompareExchange and no
 * lock. Further arrays go into a tail array guarded by _UpdatingDependenciesSync. Callers must
 * wrap UpdateDependencies in a BeginUpdateDependencies and EndUpdateDependencies pair.
 * UpdateDependencies checks the marking before it dispatches.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Infragistics.Models.Data.Bindings.Evaluation
{
	internal class DataDependencyManager
	{
		private static readonly object _UpdatingDependenciesSync = new object();
		/// <summary>
		/// Overflow marks used while the head slot is taken. The array starts with 12 slots and
		/// doubles when full. Order is not kept, because ending a mark fills the freed slot with
		/// the last entry.
		/// </summary>
		private static DataDependency[][] _UpdatingDependenciesTail = new DataDependency[12][];
		/// <summary>
		/// Fast-path mark slot holding a single array. It is set and cleared only by
		/// compare-exchange.
		/// </summary>
		private static object _UpdatingDependenciesHead;
		private static int _UpdatingDependenciesTailCount;

		/// <summary>
		/// Takes the list by ref, because a null list is replaced with a new one of capacity 4.
		/// </summary>
		public static void RegisterDependency(string memberName, IEvaluationSource source, ref DataDependencyList dependencies)
		{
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

			// Passing true makes the bound-property list on demand. The read-only checks below
			// pass false, so they never allocate it.
			DataBoundPropertyList boundProperties = dependencies.GetBoundPropertyList(true);
			boundProperties.Add(extensionPropertyOwner, propertyName, source);
		}

		public static bool HasBindingValue(DataProperty property, DataDependencyList dependencies)
		{
			if (dependencies != null)
			{
				DataBoundPropertyList boundProperties = dependencies.GetBoundPropertyList(false);
				if (boundProperties != null)
					return boundProperties.HasBindingValue(property);
			}
			return false;
		}

		public static bool HasCollectionDependencies(DataDependencyList dependencies)
		{
			return dependencies != null && dependencies.HasCollectionDependencies();
		}

		public static void NotifyValueWritten(DataProperty property, DataDependencyList dependencies)
		{
			// Calculated properties do not notify bound properties.
			if (dependencies != null && !property.IsCalculated)
			{
				DataBoundPropertyList boundProperties = dependencies.GetBoundPropertyList(false);
				if (boundProperties != null)
					boundProperties.NotifyValueWritten(property);
			}
		}

		public static void RegisterCollectionDependency(DataCollectionDependencyHandler handler, ref DataDependencyList dependencies)
		{
			PrepareToAdd(ref dependencies);

			dependencies.AddCollectionDependency(handler);
		}
		public static bool UnregisterCollectionDependency(DataCollectionDependencyHandler handler, DataDependencyList dependencies)
		{
			if (dependencies != null)
			{
				PrepareToRemove(dependencies);

				return dependencies.RemoveCollectionDependency(handler);
			}
			return false;
		}

		/// <summary>
		/// Retrieves the internal <see cref="DataDependency"/> array of the given dependency list
		/// and marks that array as one currently being updated so that the array does not get modified
		/// while the update is occurring.  
		/// </summary>
		public static DataDependency[] BeginUpdateDependencies(DataDependencyList dependencies, out int count)
		{
			if (dependencies != null)
			{
				DataDependency[] array = dependencies.Array;
				count = dependencies.Count;

				// Fast path: claims the head slot if it is empty, with no lock taken.
				if (Interlocked.CompareExchange(ref _UpdatingDependenciesHead, array, null) != null)
				{
                    bool lockTaken = false;
                    try
					{
                        Monitor.Enter(_UpdatingDependenciesSync, ref lockTaken);

                        // Retries under the lock, because the head may have been released since
                        // the first attempt. If it is still taken, the array is appended to the
                        // tail.
                        if (Interlocked.CompareExchange(ref _UpdatingDependenciesHead, array, null) != null)
						{
							if (_UpdatingDependenciesTailCount >= _UpdatingDependenciesTail.Length)
								ExpandUpdatingDependenciesTail();

							_UpdatingDependenciesTail[_UpdatingDependenciesTailCount] = array;
							_UpdatingDependenciesTailCount++;
						}
					}
                    finally
                    {
                        if (lockTaken)
                        { 
                            Monitor.Exit(_UpdatingDependenciesSync); 
                        }
                    } 
				}

				// The caller iterates this array up to count, and must later pass the same array
				// to EndUpdateDependencies.
				return array;
			}
			else
			{
				count = 0;
				return null;
			}
		}
		/// <summary>
		/// Unmarks the given array so that it is known to no longer be being updated.
		/// </summary>
		public static void EndUpdateDependencies(DataDependency[] array)
		{
			// Fast path: releases the head slot if it holds this array.
			if (array != null && Interlocked.CompareExchange(ref _UpdatingDependenciesHead, null, array) != array)
			{
				lock (_UpdatingDependenciesSync)
				{
					if (Interlocked.CompareExchange(ref _UpdatingDependenciesHead, null, array) != array)
					{
						// Removes the array from the tail by moving the last entry into its slot.
						// For example, with tail [A, B, C] and A ending, C goes to slot 0 and the
						// count drops from 3 to 2, leaving [C, B].
						int lastIndex = _UpdatingDependenciesTailCount - 1;
						DataDependency[] tail = _UpdatingDependenciesTail[lastIndex];
						_UpdatingDependenciesTail[lastIndex] = null;

						if (tail == array)
						{
							_UpdatingDependenciesTailCount--;
						}
						else
						{
							for (int i = _UpdatingDependenciesTailCount - 1; i >= 0; i--)
							{
								if (_UpdatingDependenciesTail[i] == array)
								{
									_UpdatingDependenciesTail[i] = tail;
									_UpdatingDependenciesTailCount--;
									return;
								}
							}

							throw new System.InvalidOperationException(SR.DependencyListNotMarkedToUpdate);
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
			// Fails unless BeginUpdateDependencies marked this array.
			DataContract.Requires(IsUpdating(array), "the dependency list was not marked to be updated. BeginUpdateDependencies must be called before.");
			DataDependencyList.UpdateEvaluationSources(array, count, memberName, forceUpdate);
		}

		private static void PrepareToAdd(ref DataDependencyList dependencies)
		{
			// When the current array is marked as being updated, CreateNewArray is called with one
			// slot more than its length before the add happens.
			if (dependencies == null)
				dependencies = new DataDependencyList(4);
			else
			{
				DataDependency[] array = dependencies.Array;
				if (IsUpdating(array))
					dependencies.CreateNewArray(array.Length + 1);
			}
		}
		private static void PrepareToRemove(DataDependencyList dependencies)
		{
			DataDependency[] array = dependencies.Array;
			if (IsUpdating(array))
				dependencies.CreateNewArray(dependencies.Array.Length + 1);
		}

		private static bool IsUpdating(DataDependency[] array)
		{
			// Reads without the lock to skip locking in the common case where nothing is marked.
			// Otherwise it checks the head and every tail entry under the lock.
			if (_UpdatingDependenciesHead == null && _UpdatingDependenciesTailCount == 0)
				return false;
			else
			{
				lock (_UpdatingDependenciesSync)
				{
					if (_UpdatingDependenciesHead == array)
						return true;
					for (int i = 0; i < _UpdatingDependenciesTailCount; i++)
					{
						if (_UpdatingDependenciesTail[i] == array)
							return true;
					}
				}
				return false;
			}
		}
		private static void ExpandUpdatingDependenciesTail()
		{
			var temp = new DataDependency[_UpdatingDependenciesTail.Length * 2][];
			_UpdatingDependenciesTail.CopyTo(temp, 0);
			_UpdatingDependenciesTail = temp;
		}
	}
}
