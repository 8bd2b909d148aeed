/*
 * Removes duplicate scene entries from a table-of-contents tree in place, level by level. Prune
 * walks each list, deletes any later sibling that AreDuplicate matches with the current entry, and
 * then recurses into that entry's nested entries. Two entries match when both are scene entries
 * with the same scene id, display name and recursive nested count, and their nested scene entries
 * can be paired one to one on scene id and display name.
 */
using System.Collections.Generic;
using System.Linq;

using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Services.Export
{
    /// <summary>
    /// Pdf duplicate prunner.
    /// </summary>
    public class PdfModelDuplicatePrunner
    {
        public void Prune(IList<PdfExportTableOfContentsEntry> toc)
        {
            PruneDuplicates(toc);
        }

        private void PruneRootStatesWithNoChildren(IList<PdfExportTableOfContentsEntry> toc)
        {
            var toDelete = new List<int>();
            for (int i = 0; i < toc.Count; i++)
            {
                var state = toc[i] as PdfExportTableOfContentsSceneEntry;
                if (state != null && state.Scene.IsRootScene && state.NestedEntries.Count == 0)
                {
                    toDelete.Add(i);
                }
            }

            foreach (var i in toDelete.OrderByDescending(i => i))
            {
                toc.RemoveAt(i);
            }
        }

        private void PruneDuplicates(IList<PdfExportTableOfContentsEntry> toc)
        {
            for (int i = 0; i < toc.Count; i++)
            {
                // Only entries after i are compared and removed, so the current entry stays and
                // the loop index remains valid; the first of a set of duplicates survives, e.g.
                // [A, B, A'] becomes [A, B].
                DeleteDuplicates(toc[i], toc, i + 1);
                // Recursion runs after the siblings are pruned, so subtrees of removed entries are
                // never visited; duplicates are only sought among siblings, never across levels.
                PruneDuplicates(toc[i].NestedEntries);
            }
        }

        private void DeleteDuplicates(PdfExportTableOfContentsEntry one, IList<PdfExportTableOfContentsEntry> two, int idx)
        {
            var deletes = new List<int>();
            for (int i = idx; i < two.Count; i++)
            {
                if (AreDuplicate(one, two[i]))
                {
                    deletes.Add(i);
                }
            }

            // Indices are removed from highest to lowest so that earlier removals do not shift the
            // positions still waiting to be removed.
            foreach (var i in deletes.OrderByDescending(i => i))
            {
                two.RemoveAt(i);
            }
        }

        private bool AreDuplicate(PdfExportTableOfContentsEntry one, PdfExportTableOfContentsEntry two)
        {
            // A cheap check comes first, because subtrees of different sizes can never pair up.
            if (one.RecursiveNestedEntriesCount != two.RecursiveNestedEntriesCount)
            {
                return false;
            }

            var state1 = one as PdfExportTableOfContentsSceneEntry;
            var state2 = two as PdfExportTableOfContentsSceneEntry;
            if (state1 == null || state2 == null)
            {
                return false;
            }

            // Scene and name must match at the top level, while nested entries are paired
            // regardless of their order.
            if (state1.Scene.Id != state2.Scene.Id || state1.DisplayName != state2.DisplayName)
            {
                return false;
            }

            // Each nested entry of the second tree can be matched at most once, so the count only
            // reaches the total with a one-to-one match.
            int count = 0;
            var unmatched = two.RecursiveNestedEntries.OfType<PdfExportTableOfContentsSceneEntry>().ToList();
            foreach (var node1 in one.RecursiveNestedEntries.OfType<PdfExportTableOfContentsSceneEntry>())
            {
                // A nested entry matches any still-unmatched entry with the same scene id and
                // display name, wherever that entry sits in the other subtree.
                int k = unmatched.FindIndex(node2 => node1.Scene.Id == node2.Scene.Id && node1.DisplayName == node2.DisplayName);
                if (k >= 0)
                {
                    unmatched.RemoveAt(k);
                    count++;
                }
            }

            // Example: if one has nested A and B while two has A and A, only the first A pairs up,
            // so count is 1 against a total of 2 and the entries are not duplicates.
            return count == one.RecursiveNestedEntriesCount;
        }
    }
}
