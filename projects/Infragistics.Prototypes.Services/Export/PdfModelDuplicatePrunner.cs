namespace Infragistics.Prototypes.Services.Export
{
    using System.Collections.Generic;
    using System.Linq;
    using Infragistics.Prototypes.Model.Views;

    /// <summary>
    /// Removes the duplicate states from pdf.
    /// </summary>
    public class PdfModelDuplicatePrunner
    {
        /// <summary>
        /// Prunes the duplicated states from toc.
        /// </summary>
        /// <param name="toc">The toc.</param>
        public void Prune(IList<PdfExportTableOfContentsEntry> toc)
        {
            // Works in place on the list, and recursively on every entry's NestedEntries.
            PruneDuplicates(toc);
        }

        /// <summary>
        /// Prunes the root states with no children.
        /// </summary>
        /// <param name="toc">The toc.</param>
        private void PruneRootStatesWithNoChildren(IList<PdfExportTableOfContentsEntry> toc)
        {
            List<int> indexesToRemove = new List<int>();
            for (int i = 0; i < toc.Count; i++)
            {
                var scene = toc[i] as PdfExportTableOfContentsSceneEntry;
                if (scene != null && scene.Scene.IsRootScene && scene.NestedEntries.Count == 0)
                {
                    indexesToRemove.Add(i);
                }
            }

            indexesToRemove.OrderByDescending(i => i).ForEach(i => toc.RemoveAt(i));
        }

        /// <summary>
        /// Prunes the duplicates.
        /// </summary>
        /// <param name="toc">The toc.</param>
        private void PruneDuplicates(IList<PdfExportTableOfContentsEntry> toc)
        {
            // Removes later duplicates at this level, then recurses into the children. Removals
            // only hit indexes after i, so i stays valid; toc.Count is re-read because the list
            // shrinks.
            for (int i = 0; i < toc.Count; i++)
            {
                DeleteDuplicates(toc[i], toc, i + 1);

                PruneDuplicates(toc[i].NestedEntries);
            }
        }

        /// <summary>
        /// Deletes the duplicates.
        /// </summary>
        /// <param name="one">The one.</param>
        /// <param name="two">The two.</param>
        /// <param name="idx">The index to start searching from.</param>
        private void DeleteDuplicates(PdfExportTableOfContentsEntry one, IList<PdfExportTableOfContentsEntry> two, int idx)
        {
            List<int> idxToRemove = new List<int>();
            // Searching from idx, which is i + 1, keeps the first occurrence and removes only the
            // later ones.
            for (int j = idx; j < two.Count; j++)
            {
                if (AreDuplicate(one, two[j]))
                {
                    idxToRemove.Add(j);
                }
            }

            // Removing the highest index first keeps the remaining collected indexes valid.
            idxToRemove.OrderByDescending(i => i).ForEach(i => two.RemoveAt(i));
        }

        /// <summary>
        /// Determines whether the specified entries are duplicates.
        /// </summary>
        /// <param name="one">The one.</param>
        /// <param name="two">The two.</param>
        /// <returns><c>true</c> if the entries are duplicates; otherwise, <c>false</c>.</returns>
        bool AreDuplicate(PdfExportTableOfContentsEntry one, PdfExportTableOfContentsEntry two)
        {
            // Subtrees of different sizes are never duplicates.
            if (one.RecursiveNestedEntriesCount != two.RecursiveNestedEntriesCount)
            {
                return false;
            }

            PdfExportTableOfContentsSceneEntry oneScene = one as PdfExportTableOfContentsSceneEntry;
            PdfExportTableOfContentsSceneEntry twoScene = two as PdfExportTableOfContentsSceneEntry;
            if (oneScene == null || twoScene == null)
            {
                return false;
            }

            if (oneScene.Scene.Id != twoScene.Scene.Id
                || oneScene.DisplayName != twoScene.DisplayName)
            {
                return false;
            }



            // Pairs each entry of one subtree with at most one entry of the other that has equal
            // Scene.Id and DisplayName, regardless of position or depth. Example: subtrees {A, B}
            // and {B, A} give 2 matches and count as duplicates.
            int matches = 0;
            var unmatched = two.RecursiveNestedEntries.OfType<PdfExportTableOfContentsSceneEntry>().ToList();
            foreach (var sceneOne in one.RecursiveNestedEntries.OfType<PdfExportTableOfContentsSceneEntry>())
            {
                int k = unmatched.FindIndex(sceneTwo => sceneOne.Scene.Id == sceneTwo.Scene.Id && sceneOne.DisplayName == sceneTwo.DisplayName);
                if (k >= 0)
                {
                    unmatched.RemoveAt(k);
                    matches++;
                }
            }

            // Entries with no nested entries match on their own Scene.Id and DisplayName alone,
            // since 0 == 0.
            return matches == one.RecursiveNestedEntriesCount;
        }
    }

}
