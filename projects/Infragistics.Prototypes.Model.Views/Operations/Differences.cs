/*
 * Compares view elements and reconciles operation timing. GetDifferences checks that two elements
 * share a data type and hands them to a DifferenceWriter, which produces the operation list.
 * MergeAnimations copies easing, duration and start time from previously stored change operations
 * onto the matching ones in a new list.
 */
using System;
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Animations;
namespace Infragistics.Prototypes.Model.Views.Operations
{
    public class Differences
    {
        /// <summary>
        /// Returns the actual operations; change operations that match a stored one first take its
        /// easing, duration and start time, and other operations pass through unchanged.
        /// </summary>
        public static IEnumerable<Operation> MergeAnimations(IList<Operation> stored, IList<Operation> actual)
        {
            // Stored changes are keyed by OperationSearchComparer, so an actual change finds its
            // stored counterpart by that comparer's equality rather than by reference. If the
            // comparer judges two stored changes equal, Add throws ArgumentException.
            var changesDictionary = new Dictionary<ChangeOperation, ChangeOperation>(new OperationSearchComparer());
            for (int i = 0; i < stored.Count; i++)
            {
                ChangeOperation change = stored[i] as ChangeOperation;
                if (change != null) changesDictionary.Add(change, change);
            }
            for (int i = 0; i < actual.Count; i++)
            {
                ChangeOperation change = actual[i] as ChangeOperation;
                if (change != null)
                {
                    ChangeOperation storedChange;
                    // A matched change takes the stored timing and is returned with it.
                    if (changesDictionary.TryGetValue(change, out storedChange))
                    {
                        change.Easing = storedChange.Easing;
                        change.Duration = storedChange.Duration;
                        change.StartTimeMilliseconds = storedChange.StartTimeMilliseconds;
                    }
                    // Because the method is an iterator, no actual change receives stored timing
                    // until the result is enumerated. Each matched change is modified in place and
                    // the same instance is yielded.
                    yield return change;
                    continue;
                }
                yield return actual[i];
            }
        }

        /// <summary>
        /// This overload passes null for both the partial-id mapping and the matched-element
        /// callback.
        /// </summary>
        public static IList<Operation> GetDifferences(ViewElement source, ViewElement target)
        {
            return GetDifferences(source, target, null, null);
        }

        public static IList<Operation> GetDifferences(ViewElement source, ViewElement target, Func<string, string> getPartialId, Action<string, string> onMatchedElement)
        {
            DataContract.NotNull(source, "source");
            DataContract.NotNull(target, "target");
            // Throws ArgumentException when the two elements report different data types, before
            // any difference is calculated.
            if (source.GetDataType() != target.GetDataType()) throw new ArgumentException(EX.CannotCreateDifferencesBetweenElementsOfDifferentType(source.GetDataType(), target.GetDataType()));
            var differenceCalculator = new DifferenceWriter(getPartialId, onMatchedElement, true);
            return differenceCalculator.CalculateDifferences(source, target);
        }
    }
}
