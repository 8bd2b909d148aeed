/*
 * Rewrites pairs of recorded collection edits (add, remove, move) so that two neighbouring
 * operations can trade places in an operation list while each still hits the same items. The loop
 * helpers walk a slice of the list and swap one operation past every collection operation in it,
 * calling UpdateDefinition after each swap. The typed Swap overloads shift the Index values of
 * both operations and re-point their BeforeSceneElement neighbours. A move that stays inside one
 * collection is handled inline, and a cross-collection move is split into its Source and Target
 * halves. Every overload mutates both arguments in place, so the order of the index checks
 * matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
	internal static class MergeOperations
	{
		#region SWAP METHODS

		/// <summary>
		/// A negative end, the default, means the walk runs to the end of the list; any other value
		/// is used as the exclusive upper bound.
		/// </summary>
		public static void SwapAfter(IMergeContext context, ICollectionEditorOperation deapplyed, IList<IEditorOperation> operations, int operationIndex, int end = -1)
		{
			SwapUp(context, deapplyed, operations, operationIndex, end < 0 ? operations.Count : end);
		}

		public static void SwapBefore(IMergeContext context, ICollectionEditorOperation applyed, IList<IEditorOperation> operations, int @from, int to)
		{
			SwapDown(context, applyed, operations, @from, to);
		}

		/// <summary>
		/// Walks every operation after operationIndex up to the end of the list.
		/// </summary>
		public static void SwapUp(IMergeContext context, ICollectionEditorOperation deapplyed, IList<IEditorOperation> operations, int operationIndex)
		{
			SwapUp(context, deapplyed, operations, operationIndex, operations.Count);
		}

		/// <summary>
		/// Visits indices operationIndex+1 through end-1 in ascending order, and skips entries that
		/// are not collection operations. Each candidate is swapped back past the deapplyed
		/// operation and then rebuilds its definition, so later candidates see the earlier ones
		/// already adjusted. When operationIndex+1 &gt;= end the loop does not run and nothing
		/// changes.
		/// </summary>
		public static void SwapUp(IMergeContext context, ICollectionEditorOperation deapplyed, IList<IEditorOperation> operations, int operationIndex, int end)
		{
			for (int i = operationIndex + 1; i < end; ++i)
			{
				var candidate = operations[i] as ICollectionEditorOperation;
				if (candidate != null)
				{
					// The candidate is the receiver here, which is the reverse of SwapDown, where
					// the applyed operation is the receiver.
					candidate.SwapBack(deapplyed);
					candidate.UpdateDefinition();
				}
			}
		}

		/// <summary>
		/// Covers the tail after operationIndex, from the last element down. For example, with
		/// Count 5 and operationIndex 1 it visits 4, 3, then 2.
		/// </summary>
		public static void SwapDown(IMergeContext context, ICollectionEditorOperation applyed, IList<IEditorOperation> operations, int operationIndex)
		{
			SwapDown(context, applyed, operations, operations.Count - 1, operationIndex + 1);
		}

		public static void SwapDown(IMergeContext context, ICollectionEditorOperation applyed, IList<IEditorOperation> operations, int @from, int to)
		{
			// Descending loop with an inclusive lower bound. If from < to, nothing is visited.
			for (int j = from; j >= to; --j)
			{
				var candidate = operations[j] as ICollectionEditorOperation;
				if (candidate != null)
				{
					applyed.SwapBack(candidate);
					candidate.UpdateDefinition();
				}
			}
		}
		#endregion
		#region COLLECTION EDITOR SWAP METHODS

		/// <summary>
		/// Changing the context of the previous operation will not affect the result of the execution of the next operation
		/// because the two operations are executed independently in the context of the next operation
		/// </summary>
		public static void Swap(IMoveOperation previous, IMoveOperation next)
		{
			// A move is treated as a single in-collection reorder only when its Source and Target
			// refer to the same collection. Otherwise it is handled as two independent halves.
			bool shouldAffectSourceOfPrevious = previous.Target.Collection == previous.Source.Collection;
			bool shouldAffectSourceOfNext = next.Target.Collection == next.Source.Collection;
			//Both operations should alter the items which would be inserted
			if (shouldAffectSourceOfPrevious == false && shouldAffectSourceOfNext == false)
			{
				// Neither move stays within one collection, so each half of previous is swapped
				// with each half of next. The overload used for each call is chosen by the
				// declared types of Source and Target.
				Swap(previous.Source, next.Source);
				Swap(previous.Target, next.Source);
				Swap(previous.Source, next.Target);
				Swap(previous.Target, next.Target);
			}
				//Only the next operation should alter the previous operation
			else if (shouldAffectSourceOfPrevious && shouldAffectSourceOfNext == false)
			{
				// Previous reorders within one collection while next spans two, so previous is
				// swapped against each half of next through the move-versus-single overloads.
				Swap(previous, next.Source);
				Swap(previous, next.Target);
			}
				//Only the previous operation should alter the next operation
			else if (shouldAffectSourceOfPrevious == false)
			{
				// Reached only when previous spans two collections and next stays within one,
				// because the both-cross case was handled above.
				Swap(previous.Source, next);
				Swap(previous.Target, next);
			}
				//The operations alter the same collection
			else if (previous.Target.Collection == next.Target.Collection)
			{
				// nextLeft and nextRight are the lower and higher index ends of next. The flag
				// named backwards is true when previous moves toward a higher index, and it picks
				// previousLeft and previousRight the same way.
				bool forwards = next.Source.Index < next.Target.Index;
				var nextLeft = forwards ? (ISingleCollectionEditorOperation)next.Source : next.Target;
				var nextRight = forwards == false ? (ISingleCollectionEditorOperation)next.Source : next.Target;
				var backwards = previous.Source.Index < previous.Target.Index;
				var previousLeft = backwards == false ? (ISingleCollectionEditorOperation)previous.Target : previous.Source;
				var previousRight = backwards == false ? (ISingleCollectionEditorOperation)previous.Source : previous.Target;

				// The original next end indices are captured here, because the overlap tests below
				// must compare against them after nextLeft and nextRight have been changed.
				int leftIndexNext = nextLeft.Index;
				int rightIndexNext = nextRight.Index;
				// Previous is an in-place move (Source equals Target). Only its position is
				// shifted by next's range, and then both operations re-read their neighbours.
				if (previous.Source.Index == previous.Target.Index)
				{
					if (forwards)
					{
						UpdateBeforeElement(next,
							previous.Source.Index, previous.Source.BeforeSceneElement, previous.Target.Index, previous.Target.BeforeSceneElement, (ViewElement)previous.Item, (ViewElement)previous.Item);

						// Next moves forward over previous's position, so that position slides
						// down by one. For example, next 1→4 with previous at 3 gives 1<3<=4, and
						// previous becomes 2 at both ends.
						if (next.Source.Index < previous.Source.Index && previous.Source.Index <= next.Target.Index)
						{
							previous.Source.Index -= 1;
							previous.Target.Index -= 1;
						}

						UpdateBeforeElement(previous,
							next.Source.Index, next.Source.BeforeSceneElement, next.Target.Index, next.Target.BeforeSceneElement, next.Source.BeforeSceneElement, (ViewElement)next.Item);
					}
					else
					{
						UpdateBeforeElement(next,
							previous.Source.Index, previous.Source.BeforeSceneElement, previous.Target.Index, previous.Target.BeforeSceneElement, (ViewElement)previous.Item, (ViewElement)previous.Item);

						// Next moves backward over previous's position, so it slides up by one.
						// For example, next 5→2 with previous at 3 gives 2<=3<5, and previous
						// becomes 4.
						if (next.Target.Index <= previousRight.Index && previousRight.Index < next.Source.Index)
						{
							previousRight.Index += 1;
							previousLeft.Index += 1;
						}
						UpdateBeforeElement(previous,
							next.Source.Index, next.Source.BeforeSceneElement, next.Target.Index, next.Target.BeforeSceneElement, _Unknown, (ViewElement)next.Item);
					}
				}
				else if (next.Source.Index == next.Target.Index)
				{
					if (backwards)
					{
						// For example, previous 1→4 with next at 2 gives 1<=2<4, so next becomes 3
						// at both ends.
						if (previous.Source.Index <= next.Source.Index && next.Source.Index < previous.Target.Index)
						{
							next.Source.Index += 1;
							next.Target.Index += 1;
						}
						UpdateBeforeElement(next,
							previous.Source.Index, previous.Source.BeforeSceneElement, previous.Target.Index, previous.Target.BeforeSceneElement, (ViewElement)previous.Item, _Unknown);

						UpdateBeforeElement(previous,
							next.Source.Index, next.Source.BeforeSceneElement, next.Target.Index, next.Target.BeforeSceneElement, (ViewElement)next.Item, (ViewElement)next.Item);
					}
					else
					{
						// Previous moves backward. A next position in (previous.Target,
						// previous.Source] shifts down by one, so previous 6→2 with next at 4
						// gives next 3.
						if (previous.Target.Index < next.Source.Index && next.Source.Index <= previous.Source.Index)
						{
							next.Source.Index -= 1;
							next.Target.Index -= 1;
						}

						UpdateBeforeElement(next,
							previous.Source.Index, previous.Source.BeforeSceneElement, previous.Target.Index, previous.Target.BeforeSceneElement, (ViewElement)previous.Item, previous.Target.BeforeSceneElement);

						UpdateBeforeElement(previous,
							next.Source.Index, next.Source.BeforeSceneElement, next.Target.Index, next.Target.BeforeSceneElement, (ViewElement)next.Item, (ViewElement)next.Item);

					}
				}
					//The ranges of the two moves overlap
				else if (leftIndexNext <= previousRight.Index && previousLeft.Index <= rightIndexNext)
				{
					if (forwards)
					{
						if (backwards)
						{
							if (previousLeft.Index <= leftIndexNext && leftIndexNext <= previousRight.Index)
							{
								// Ends of next are shifted first. Ends of previous are then tested
								// against the captured original next indices, not the shifted
								// ones.
								nextLeft.Index += previousRight.Shift;
							}
							if (previousLeft.Index <= rightIndexNext && rightIndexNext < previousRight.Index)
							{
								nextRight.Index += previousRight.Shift;
							}

							// _Unknown is passed where a neighbour cannot be determined, so
							// UpdateBeforeElement leaves that slot alone.
							UpdateBeforeElement(next,
								previous.Source.Index, previous.Source.BeforeSceneElement, previous.Target.Index, previous.Target.BeforeSceneElement, (ViewElement)previous.Item, _Unknown);

							if (leftIndexNext < previousLeft.Index && previousLeft.Index <= rightIndexNext)
							{
								previousLeft.Index -= nextRight.Shift;
							}
							if (leftIndexNext <= previousRight.Index && previousRight.Index <= rightIndexNext)
							{
								previousRight.Index -= nextRight.Shift;
							}

							UpdateBeforeElement(previous,
								next.Source.Index, _Unknown, next.Target.Index, next.Target.BeforeSceneElement, next.Source.BeforeSceneElement, (ViewElement)next.Item);
						}
						else
						{
							if (previousLeft.Index < leftIndexNext && leftIndexNext <= previousRight.Index)
							{
								nextLeft.Index += previousRight.Shift;
							}
							if (previousLeft.Index <= rightIndexNext && rightIndexNext < previousRight.Index)
							{
								nextRight.Index += previousRight.Shift;
							}

							UpdateBeforeElement(next,
								previous.Source.Index, previous.Source.BeforeSceneElement, previous.Target.Index, _Unknown, (ViewElement)previous.Item, previous.Target.BeforeSceneElement);

							if (leftIndexNext <= previousLeft.Index && previousLeft.Index <= rightIndexNext)
							{
								previousLeft.Index -= nextRight.Shift;
							}
							if (leftIndexNext <= previousRight.Index && previousRight.Index <= rightIndexNext)
							{
								previousRight.Index -= nextRight.Shift;
							}

							UpdateBeforeElement(previous,
								next.Source.Index, _Unknown, next.Target.Index, next.Target.BeforeSceneElement, next.Source.BeforeSceneElement, (ViewElement)next.Item);
						}
					}
					else
					{
						if (backwards)
						{
							if (previousLeft.Index < leftIndexNext && leftIndexNext <= previousRight.Index)
							{
								nextLeft.Index += 1;
							}
							if (previousLeft.Index <= rightIndexNext && rightIndexNext <= previousRight.Index)
							{
								nextRight.Index += 1;
							}

							UpdateBeforeElement(next,
								previous.Source.Index, previous.Source.BeforeSceneElement, previous.Target.Index, previous.Target.BeforeSceneElement, (ViewElement)previous.Item, _Unknown);

							if (leftIndexNext <= previousLeft.Index && previousLeft.Index <= rightIndexNext)
							{
								previousLeft.Index += 1;
							}
							if (leftIndexNext <= previousRight.Index && previousRight.Index <= rightIndexNext)
							{
								previousRight.Index += 1;
							}

							UpdateBeforeElement(previous,
								next.Source.Index, next.Source.BeforeSceneElement, next.Target.Index, next.Target.BeforeSceneElement, _Unknown, (ViewElement)next.Item);
						}
						else
						{
							if (previousLeft.Index < leftIndexNext && leftIndexNext <= previousRight.Index)
							{
								nextLeft.Index += previousRight.Shift;
							}
							if (previousLeft.Index < rightIndexNext && rightIndexNext <= previousRight.Index)
							{
								nextRight.Index += previousRight.Shift;
							}

							UpdateBeforeElement(next,
								previous.Source.Index, previous.Source.BeforeSceneElement, previous.Target.Index, _Unknown, (ViewElement)previous.Item, previous.Target.BeforeSceneElement);

							if (leftIndexNext <= previousLeft.Index && previousLeft.Index < rightIndexNext)
							{
								previousLeft.Index -= nextRight.Shift;
							}
							if (leftIndexNext <= previousRight.Index && previousRight.Index < rightIndexNext)
							{
								previousRight.Index -= nextRight.Shift;
							}

							UpdateBeforeElement(previous,
								next.Source.Index, next.Source.BeforeSceneElement, next.Target.Index, next.Target.BeforeSceneElement, _Unknown, (ViewElement)next.Item);
						}
					}
				}
				else
				{
					if (forwards)
					{
						if (backwards)
						{
							UpdateBeforeElement(next,
								previous.Source.Index, previous.Source.BeforeSceneElement, previous.Target.Index, previous.Target.BeforeSceneElement, (ViewElement)previous.Item, _Unknown);
							UpdateBeforeElement(previous,
								next.Source.Index, next.Source.BeforeSceneElement, next.Target.Index, next.Target.BeforeSceneElement, next.Source.BeforeSceneElement, (ViewElement)next.Item);
						}
						else
						{
							UpdateBeforeElement(next,
								previous.Source.Index, previous.Source.BeforeSceneElement, previous.Target.Index, (ViewElement)previous.Item,
								_Unknown, previous.Target.BeforeSceneElement);
							UpdateBeforeElement(previous,
								next.Source.Index, next.Source.BeforeSceneElement, next.Target.Index, next.Target.BeforeSceneElement, next.Source.BeforeSceneElement, (ViewElement)next.Item);
						}
					}
					else
					{
						if (backwards)
						{
							UpdateBeforeElement(next, previous.Source.Index, previous.Source.BeforeSceneElement, previous.Target.Index, previous.Target.BeforeSceneElement, (ViewElement)previous.Item, _Unknown);
							UpdateBeforeElement(previous, next.Source.Index, next.Source.BeforeSceneElement, next.Target.Index, next.Target.BeforeSceneElement, _Unknown, (ViewElement)next.Item);
						}
						else
						{
							UpdateBeforeElement(next, previous.Source.Index, previous.Source.BeforeSceneElement, previous.Target.Index, previous.Target.BeforeSceneElement, (ViewElement)previous.Item, previous.Target.BeforeSceneElement);
							UpdateBeforeElement(previous, next.Source.Index, next.Source.BeforeSceneElement, next.Target.Index, next.Target.BeforeSceneElement, _Unknown, (ViewElement)next.Item);
						}
					}
				}
			}
		}

		/// <summary>
		/// Changing the context of the previous operation will not affect the result of the execution of the next operation
		/// because the two operations are executed independently in the context of the next operation
		/// </summary>
		public static void Swap(IAddOperation previous, IAddOperation next)
		{
			// Adds on different collections do not interact, and neither does any other
			// single-item overload whose collections differ.
			if (previous.Collection == next.Collection)
			{
				// i keeps next's original index, so previous is compared against the position next
				// had before adjustment. For example, with previous 2 and next 5, next becomes 4
				// and previous stays 2. With previous 5 and next 2, next stays 2 and previous
				// becomes 6.
				int i = next.Index;

				if (previous.Index < next.Index)
				{
					next.Index -= 1;
				}

				// When both end at the same index, next inherits previous's neighbour. Then
				// previous, shifted past next, takes next's item or next's neighbour as its own.
				// For example, with both at 3, next stays 3 and previous becomes 4 with
				// BeforeSceneElement taken from next.
				if (next.Index == previous.Index)
				{
					next.BeforeSceneElement = previous.BeforeSceneElement;
				}

				if (previous.Index >= i)
				{
					previous.Index += 1;
				}

				if (previous.Index == next.Index)
				{
					previous.BeforeSceneElement = next.Item as ViewElement;
				}
				else if (previous.Index == next.Index + 1)
				{
					previous.BeforeSceneElement = next.BeforeSceneElement;
				}
			}
		}

		/// <summary>
		/// Changing the context of the previous operation will not affect the result of the execution of the next operation
		/// because the two operations are executed independently in the context of the next operation
		/// </summary>
		public static void Swap(IAddOperation previous, IRemoveOperation next)
		{
			if (previous.Collection == next.Collection)
			{
				// For example, with a previous add at 2 and a next remove at 5, next becomes 4.
				// Since i=5 is not <= 2, previous stays 2.
				int i = next.Index;

				if (previous.Index < next.Index)
				{
					next.Index -= 1;
				}

				// The neighbours are exchanged only when the two positions touch after shifting.
				// This keeps each BeforeSceneElement pointing at an element that exists when that
				// operation runs.
				if (next.Index == previous.Index - 1)
				{
					next.BeforeSceneElement = previous.BeforeSceneElement;
				}

				if (i <= previous.Index)
				{
					previous.Index -= 1;
				}

				if (previous.Index == next.Index)
				{
					previous.BeforeSceneElement = next.BeforeSceneElement;
				}
			}
		}

		/// <summary>
		/// Changing the context of the previous operation will not affect the result of the execution of the next operation
		/// because the two operations are executed independently in the context of the next operation
		/// </summary>
		public static void Swap(IRemoveOperation previous, IAddOperation next)
		{
			if (previous.Collection == next.Collection)
			{
				// For example, with a previous remove at 3 and a next add at 3, next becomes 4 and
				// inherits previous's neighbour. Previous stays 3 (not > i) and takes next's item
				// as its BeforeSceneElement.
				int i = next.Index;

				if (previous.Index <= next.Index)
				{
					next.Index += 1;
				}

				if (next.Index == previous.Index + 1)
				{
					next.BeforeSceneElement = previous.BeforeSceneElement;
				}

				if (previous.Index > i)
				{
					previous.Index += 1;
				}

				if (previous.Index == next.Index - 1)
				{
					previous.BeforeSceneElement = next.Item as ViewElement;
				}
			}
		}

		/// <summary>
		/// Changing the context of the previous operation will not affect the result of the execution of the next operation
		/// because the two operations are executed independently in the context of the next operation
		/// </summary>
		public static void Swap(IRemoveOperation previous, IRemoveOperation next)
		{
			if (previous.Collection == next.Collection)
			{
				// For example, with previous 2 and next 4, next becomes 5. Previous stays 2
				// because it is not above the original 4.
				int i = next.Index;

				if (previous.Index <= next.Index)
				{
					next.Index += 1;
				}

				// When next sits directly before previous, the item removed by previous becomes
				// next's neighbour.
				if (next.Index == previous.Index - 1)
				{
					next.BeforeSceneElement = previous.Item as ViewElement;
				}

				if (previous.Index > i)
				{
					previous.Index -= 1;
				}

				if (previous.Index == next.Index - 1)
				{
					previous.BeforeSceneElement = next.BeforeSceneElement;
				}
			}
		}

		/// <summary>
		/// Swaping a RemoveOperation before a MoveOperation changes the context of the move operation and of the remove operation itself
		/// </summary>
		public static void Swap(IRemoveOperation previous, IMoveOperation next)
		{
			// True when the move stays in one collection. When it does not, the remove operation's
			// own Swap is called on the Target half first, then on the Source half.
			bool amCopy = next.Target.Collection == next.Source.Collection;
			//The move alters the source of the remove
			if (amCopy == false)
			{
				previous.Swap(next.Target);
				previous.Swap(next.Source);
			}
				//Same collection
			else if (previous.Collection == next.Target.Collection)
			{
				bool forwards = next.Source.Index < next.Target.Index;
				if (forwards)
				{
					int sourceNextIndex = next.Source.Index;

					// Move ends at or after the removed position shift up by one. For example, a
					// remove at 5 with a move 3→6 leaves the source at 3 and gives a target of 7.
					if (previous.Index <= next.Source.Index)
					{
						next.Source.Index += 1;
					}

					int targetNextIndex = next.Target.Index;
					if (previous.Index <= next.Target.Index)
					{
						next.Target.Index += 1;
					}
					// The removed position serves as both the source and the target reference,
					// with the removed item as the element at that position.
					UpdateBeforeElement(next, previous.Index, previous.BeforeSceneElement, previous.Index, previous.BeforeSceneElement, previous.Item as ViewElement, previous.Item as ViewElement);


					// The saved pre-shift indices decide whether the remove position is inside the
					// forward move's span. In the example above, 3<5<=6, so the remove moves to 4.
					if (sourceNextIndex < previous.Index && previous.Index <= targetNextIndex)
					{
						previous.Index -= 1;
					}

					// The chain of else-ifs gives the Source end precedence over the Target end
					// when the remove lands on more than one of them.
					if (previous.Index == next.Source.Index)
					{
						previous.BeforeSceneElement = next.Source.BeforeSceneElement;
					}
					else if (previous.Index == next.Target.Index)
					{
						previous.BeforeSceneElement = next.Target.BeforeSceneElement;
					}
					else if (previous.Index == next.Target.Index - 1)
					{
						previous.BeforeSceneElement = (ViewElement)next.Item;
					}
				}
				else
				{
					int sourceNextIndex = next.Source.Index;
					int targetNextIndex = next.Target.Index;
					// For a backward move the Target end is shifted before the Source end. Both
					// tests use the unshifted previous.Index, so the order does not change the
					// result.
					if (previous.Index <= next.Target.Index)
					{
						next.Target.Index += 1;
					}
					if (previous.Index <= next.Source.Index)
					{
						next.Source.Index += 1;
					}
					UpdateBeforeElement(next, previous.Index, previous.BeforeSceneElement, previous.Index, previous.BeforeSceneElement, previous.Item as ViewElement, previous.Item as ViewElement);

					if (targetNextIndex < previous.Index && previous.Index <= sourceNextIndex)
					{
						previous.Index += 1;
					}

					if (previous.Index == next.Source.Index)
					{
						previous.BeforeSceneElement = next.Source.BeforeSceneElement;
					}
					else if (previous.Index == next.Target.Index)
					{
						previous.BeforeSceneElement = next.Target.BeforeSceneElement;
					}
					else if (previous.Index == next.Target.Index - 1)
					{
						previous.BeforeSceneElement = (ViewElement)next.Item;
					}

				}
			}
		}

		/// <summary>
		/// Swaping an AddOperation before a MoveOperation changes the context of the move operation and of the add operation itself
		/// </summary>
		public static void Swap(IAddOperation previous, IMoveOperation next)
		{
			// Same split as the remove overload: a cross-collection move is handed to the add's
			// own Swap, one half at a time.
			bool amCopy = next.Target.Collection == next.Source.Collection;
			//The move alters the source of the remove
			if (amCopy == false)
			{
				previous.Swap(next.Target);
				previous.Swap(next.Source);
			}
				//Same collection
			else
			{
				if (previous.Collection == next.Target.Collection)
				{
					// Unlike the remove overload, equality counts as forwards here, so an in-place
					// move takes this branch.
					bool forwards = next.Source.Index <= next.Target.Index;
					if (forwards)
					{
						// For example, an add at 2 with a move 4→7 gives a source of 3 and a
						// target of 6. Previous stays 2 because 3<2 fails.
						if (previous.Index < next.Source.Index)
						{
							next.Source.Index -= 1;
						}

						int targetNextIndex = next.Target.Index;
						if (previous.Index <= next.Target.Index)
						{
							next.Target.Index -= 1;
						}
						// Only the "at" arguments carry the add's own neighbour, and the "after"
						// arguments are _Unknown, so just the adjacent-position rules can fire.
						UpdateBeforeElement(next, previous.Index, _Unknown, previous.Index, _Unknown, previous.BeforeSceneElement, previous.BeforeSceneElement);

						if (next.Source.Index < previous.Index && previous.Index <= targetNextIndex)
						{
							previous.Index -= 1;
						}

						if (previous.Index == next.Source.Index)
						{
							previous.BeforeSceneElement = next.Source.BeforeSceneElement;
						}
						// Plain if rather than else-if, so when Source and Target coincide with
						// the add, the target rules override the source rule.
						if (previous.Index == next.Target.Index)
						{
							previous.BeforeSceneElement = (ViewElement)next.Target.Item;
						}
						else if (previous.Index == next.Target.Index + 1)
						{
							previous.BeforeSceneElement = next.Target.BeforeSceneElement;
						}
					}
					else
					{
						int targetNextIndex = next.Target.Index;
						int sourceNextIndex = next.Source.Index;
						if (previous.Index < next.Source.Index)
						{
							next.Source.Index -= 1;
						}
						if (previous.Index < next.Target.Index)
						{
							next.Target.Index -= 1;
						}
						// If the move's target neighbour is the added item, it is replaced with
						// the add's own neighbour. When that neighbour is the moved item itself,
						// the move source's neighbour is used instead.
						if (next.Target.BeforeSceneElement == previous.Item)
						{
							if (previous.BeforeSceneElement == next.Item)
							{
								next.Target.BeforeSceneElement = next.Source.BeforeSceneElement;
							}
							else
							{
								next.Target.BeforeSceneElement = previous.BeforeSceneElement;
							}
						}
						if (next.Source.Index == previous.Index - 1)
						{
							next.Source.BeforeSceneElement = previous.BeforeSceneElement;
						}

						// Inclusive on both ends because this uses the saved indices of a backward
						// move, whose span is [target, source].
						if (targetNextIndex <= previous.Index && previous.Index <= sourceNextIndex)
						{
							previous.Index += 1;
						}
						// These are independent ifs, so a later matching rule overwrites an
						// earlier one.
						if (previous.Index == next.Source.Index + 1)
						{
							previous.BeforeSceneElement = next.Source.BeforeSceneElement;
						}
						if (previous.Index == next.Target.Index)
						{
							previous.BeforeSceneElement = (ViewElement)next.Target.Item;
						}
						if (previous.Index == next.Target.Index + 1)
						{
							previous.BeforeSceneElement = next.Target.BeforeSceneElement;
						}
					}

				}
			}
		}

		/// <summary>
		/// Swapi a MoveOperation before an AddOperation changes their context and does not affect the execution order
		/// </summary>
		public static void Swap(IMoveOperation previous, IAddOperation next)
		{
			// When the move crosses collections, each half is swapped against the add through the
			// single-item overloads, Target first.
			bool amCopy = previous.Target.Collection == previous.Source.Collection;
			//The move alters the source of the remove
			if (amCopy == false)
			{
				Swap(previous.Target, next);
				Swap(previous.Source, next);

			}
				//Same collection
			else
			{
				if (next.Collection == previous.Target.Collection)
				{
					bool forwards = previous.Source.Index <= previous.Target.Index;
					if (forwards)
					{
						// For example, a move 2→5 with an add at 4 gives 2<4<=5, so the add
						// becomes 5. The saved 4 is not <= 2 but is <= 5, so the move becomes 2→6.
						int nextIndex = next.Index;
						if (previous.Source.Index < next.Index && next.Index <= previous.Target.Index)
						{
							next.Index += 1;
						}
						if (next.Index == previous.Source.Index)
						{
							next.BeforeSceneElement = (ViewElement)previous.Item;
						}
						else if (next.Index == previous.Source.Index + 1)
						{
							next.BeforeSceneElement = previous.Source.BeforeSceneElement;
						}
						// Plain if, so landing just after the target takes precedence over the
						// source-based neighbour chosen above.
						if (next.Index == previous.Target.Index + 1)
						{
							next.BeforeSceneElement = previous.Target.BeforeSceneElement;
						}

						if (nextIndex <= previous.Source.Index)
						{
							previous.Source.Index += 1;
						}
						if (nextIndex <= previous.Target.Index)
						{
							previous.Target.Index += 1;
						}

						// The add's final index and element serve as both reference positions for
						// refreshing the move's neighbours.
						UpdateBeforeElement(previous, next.Index, next.BeforeSceneElement, next.Index, next.BeforeSceneElement, next.Item as ViewElement, next.Item as ViewElement);
					}
					else
					{
						int nextIndex = next.Index;
						// For example, a backward move 6→2 with an add at 4 gives 2<4<=6, so the
						// add becomes 3.
						if (previous.Target.Index < next.Index && next.Index <= previous.Source.Index)
						{
							next.Index -= 1;
						}
						if (next.Index == previous.Source.Index)
						{
							next.BeforeSceneElement = (ViewElement)previous.Item;
						}
						else if (next.Index == previous.Source.Index + 1)
						{
							next.BeforeSceneElement = previous.Source.BeforeSceneElement;
						}
						if (next.Index == previous.Target.Index)
						{
							next.BeforeSceneElement = previous.Target.BeforeSceneElement;
						}

						if (nextIndex <= previous.Source.Index)
						{
							previous.Source.Index += 1;
						}
						if (nextIndex <= previous.Target.Index)
						{
							previous.Target.Index += 1;
						}

						UpdateBeforeElement(previous, next.Index, next.BeforeSceneElement, next.Index, next.BeforeSceneElement, next.Item as ViewElement, next.Item as ViewElement);
					}


				}
			}
		}

		/// <summary>
		/// Swaping a MoveOperation before a RemoveOperation changes their context and does not affect the execution order
		/// </summary>
		public static void Swap(IMoveOperation previous, IRemoveOperation next)
		{
			// The cross-collection case is split into the two halves, as in the add overload.
			bool amCopy = previous.Target.Collection == previous.Source.Collection;
			//The move alters the source of the remove
			if (amCopy == false)
			{
				Swap(previous.Target, next);
				Swap(previous.Source, next);
			}
				//Same collection
			else
			{
				if (next.Collection == previous.Target.Collection)
				{
					bool forwards = previous.Source.Index <= previous.Target.Index;
					if (forwards)
					{
						int nextIndex = next.Index;
						// For example, a move 2→5 with a remove at 3 gives 2<=3<5, so the remove
						// becomes 4. The saved 3 is not < 2 but is <= 5, so the move becomes 2→4.
						if (previous.Source.Index <= next.Index && next.Index < previous.Target.Index)
						{
							next.Index += 1;
						}

						if (next.Index == previous.Target.Index)
						{
							next.BeforeSceneElement = previous.Target.BeforeSceneElement;
						}
						else if (next.Index == previous.Source.Index - 1)
						{
							next.BeforeSceneElement = (ViewElement)previous.Item;
						}

						if (nextIndex < previous.Source.Index)
						{
							previous.Source.Index -= (1);
						}

						if (nextIndex <= previous.Target.Index)
						{
							previous.Target.Index -= (1);
						}
						// _Unknown in the "after" slots restricts the refresh to the
						// adjacent-position rules that use the remove's neighbour.
						UpdateBeforeElement(previous, next.Index, _Unknown, next.Index, _Unknown, next.BeforeSceneElement, next.BeforeSceneElement);
					}
					else
					{
						int nextIndex = next.Index;
						// Both bounds are inclusive, so a remove exactly at the move's source or
						// target also shifts down.
						if (previous.Target.Index <= next.Index && next.Index <= previous.Source.Index)
						{
							next.Index -= 1;
						}
						if (next.Index == previous.Target.Index - 1)
						{
							next.BeforeSceneElement = previous.Target.BeforeSceneElement;
						}
						else if (next.Index == previous.Source.Index - 1)
						{
							next.BeforeSceneElement = (ViewElement)previous.Item;
						}

						if (nextIndex <= previous.Source.Index)
						{
							previous.Source.Index -= 1;
						}
						if (nextIndex <= previous.Target.Index)
						{
							previous.Target.Index -= 1;
						}

						// The move ends now adjoin the remove position and take its neighbour. If
						// both ends coincide afterwards, the two neighbours are made equal. The
						// target's is copied unless the source's neighbour is the moved item
						// itself.
						if (previous.Source.Index == next.Index - 1)
						{
							previous.Source.BeforeSceneElement = next.BeforeSceneElement;
						}
						if (previous.Target.Index == next.Index)
						{
							previous.Target.BeforeSceneElement = next.BeforeSceneElement;
						}
						if (previous.Source.Index == previous.Target.Index)
						{
							if (previous.Source.BeforeSceneElement == previous.Item)
							{
								previous.Source.BeforeSceneElement = previous.Target.BeforeSceneElement;
							}
							else
							{
								previous.Target.BeforeSceneElement = previous.Source.BeforeSceneElement;
							}
						}
					}
				}
			}
		}
		#endregion BeforeSceneElement context methods

		/// <summary>
		/// Marker passed as a neighbour or element argument to mean "not known". Every rule in
		/// UpdateBeforeElement that would assign it is skipped.
		/// </summary>
		private static readonly ViewElement _Unknown = new ViewElement();

		/// <summary>
		/// Re-points the move's BeforeSceneElement values from another operation's two positions.
		/// source and target are that operation's indices, the after values are the neighbours
		/// recorded there, and the at values are the elements sitting at those positions. A move
		/// end that lands on a position takes the after value, and one just before it takes the at
		/// value. Later matches overwrite earlier ones, so target rules win over source rules.
		/// </summary>
		private static void UpdateBeforeElement(IMoveOperation operation, int source, ViewElement afterSource, int target, ViewElement afterTarget, ViewElement atSource, ViewElement atTarget)
		{
			bool forwards = operation.Source.Index <= operation.Target.Index;
			// An in-place move keeps one neighbour for both ends. The first matching rule wins,
			// with the target position checked before the source position.
			if (operation.Source.Index == operation.Target.Index)
			{
				if (operation.Source.Index == target - 1 && atTarget != _Unknown)
				{
					operation.Source.BeforeSceneElement = atTarget;
					operation.Target.BeforeSceneElement = atTarget;
				}
				else if (operation.Source.Index == target && afterTarget != operation.Item && afterTarget != _Unknown)
				{
					operation.Source.BeforeSceneElement = afterTarget;
					operation.Target.BeforeSceneElement = afterTarget;
				}
				else if (operation.Source.Index == source - 1 && atSource != _Unknown)
				{
					operation.Source.BeforeSceneElement = atSource;
					operation.Target.BeforeSceneElement = atSource;
				}
				else if (operation.Source.Index == source && afterSource != _Unknown)
				{
					operation.Source.BeforeSceneElement = afterSource;
					operation.Target.BeforeSceneElement = afterSource;
				}
			}
			else
			{

				if (operation.Source.Index == source - 1 && atSource != _Unknown)
				{
					operation.Source.BeforeSceneElement = atSource;
				}
				else if (operation.Source.Index == source && afterSource != _Unknown)
				{
					operation.Source.BeforeSceneElement = afterSource;
				}

				if (operation.Source.Index == target - 1 && atTarget != _Unknown)
				{
					operation.Source.BeforeSceneElement = atTarget;
				}
				else if (operation.Source.Index == target && afterTarget != _Unknown)
				{
					operation.Source.BeforeSceneElement = afterTarget;
				}

				// The test for the Target end depends on direction. A forward target compares
				// against the position and the one before it, and a backward target compares
				// against the position and the one after it.
				if (forwards)
				{
					if (operation.Target.Index == source && afterSource != operation.Item && afterSource != _Unknown)
					{
						operation.Target.BeforeSceneElement = afterSource;
					}
					else if (operation.Target.Index == source - 1 && atSource != _Unknown)
					{
						operation.Target.BeforeSceneElement = atSource;
					}

					if (operation.Target.Index == target && afterTarget != operation.Item && afterTarget != _Unknown)
					{
						operation.Target.BeforeSceneElement = afterTarget;
					}
					else if (operation.Target.Index == target - 1 && atTarget != _Unknown)
					{
						operation.Target.BeforeSceneElement = atTarget;
					}
				}
				else
				{
					if (operation.Target.Index == source && atSource != _Unknown)
					{
						operation.Target.BeforeSceneElement = atSource;
					}
					else if (operation.Target.Index == source + 1 && afterSource != operation.Item && afterSource != _Unknown)
					{
						operation.Target.BeforeSceneElement = afterSource;
					}

					if (operation.Target.Index == target && atTarget != _Unknown)
					{
						operation.Target.BeforeSceneElement = atTarget;
					}
					else if (operation.Target.Index == target + 1 && afterTarget != operation.Item && afterTarget != _Unknown)
					{
						operation.Target.BeforeSceneElement = afterTarget;
					}
				}
			}

			// Final reconciliation for an in-place move. If the target's neighbour equals one of
			// the supplied at elements, the source's value is kept; otherwise the target's value
			// is copied to the source.
			if (operation.Source.Index == operation.Target.Index)
			{
				if (operation.Target.BeforeSceneElement == atTarget || operation.Target.BeforeSceneElement == atSource)
				{
					operation.Target.BeforeSceneElement = operation.Source.BeforeSceneElement;
				}
				else
				{
					operation.Source.BeforeSceneElement = operation.Target.BeforeSceneElement;
				}
			}
		}
	}
}
