namespace Infragistics.Prototypes.Services.Export
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Infragistics.Prototypes.Model.Views;

    /// <summary>
    /// Wraps a PdfExportModel. It sets indentation once, at construction, and returns the visible
    /// table-of-contents entries with duplicates pruned.
    /// </summary>
    public class PdfExportViewModel
    {
        private readonly PdfExportModel _model;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfExportViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public PdfExportViewModel(PdfExportModel model)
        {
            this._model = model;
            // Runs only once. Indentation is not recomputed when entries are later filtered by
            // visibility or pruned.
            this.SetIndentation();
        }

        /// <summary>
        /// Gets a value indicating whether this instance should display toc.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance should display toc; otherwise, <c>false</c>.
        /// </value>
        public bool ShouldDisplayToc
        {
            // The table of contents is shown only when there are two or more pages.
            get { return TotalNumberOfPages > 1; }
        }

        /// <summary>
        /// Gets a value indicating whether the content of this instance contains non latin unicode characters.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has unicode non latin characters in content; otherwise, <c>false</c>.
        /// </value>
        public bool HasUnicodeNonLatinCharactersInContent
        {
            get { return this._model.HasUnicodeNonLatinCharactersInContent; }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return this._model.Name; }
        }

        /// <summary>
        /// Gets a value indicating whether any duplicated state in toc.
        /// </summary>
        /// <value>
        /// <c>true</c> if any duplicated state in toc; otherwise, <c>false</c>.
        /// </value>
        public bool AnyDuplicatedStateInToc
        {
            get { return _model.AnyDuplicatedStateInToc; }
        }

        /// <summary>
        /// Gets the total number of pages.
        /// </summary>
        /// <value>The total number of pages.</value>
        public int TotalNumberOfPages
        {
            // Recomputed on every access: the whole list is filtered and pruned again each time.
            get { return this.GetEntryList().Count; }
        }

        /// <summary>
        /// Gets the entry list.
        /// </summary>
        /// <returns>The visible entries without duplicates.</returns>
        public IList<PdfExportTableOfContentsEntry> GetEntryList()
        {
            List<PdfExportTableOfContentsEntry> list = this._model.GetEntryList().Where(e => e.IsVisible).ToList();
            this.PruneDuplicates(list);
            return list;
        }

        /// <summary>
        /// Collects indexes to drop in one pass, then removes them. An entry already marked for
        /// removal is not used as the reference for later comparisons, although other entries can
        /// still be compared against it.
        /// </summary>
        void PruneDuplicates(IList<PdfExportTableOfContentsEntry> toc)
        {
            List<int> indexes = new List<int>();
            for (int i = 0; i < toc.Count; i++)
            {
                if (!indexes.Contains(i))
                {
                    indexes.AddRange(DeleteDuplicates(toc[i], toc, i));
                }
            }

            // Distinct because both sides of a pair can report the same index. Descending order
            // keeps the lower indexes valid while removing.
            foreach (int idx in indexes.Distinct().OrderByDescending(i => i))
            {
                toc.RemoveAt(idx);
            }
        }

        /// <summary>
        /// Top-level scene entries start at depth 1 and their subtrees are indented recursively.
        /// Every other top-level entry is set to depth 1.
        /// </summary>
        private void SetIndentation()
        {
            foreach (PdfExportTableOfContentsEntry entry in this._model.TableOfContents)
            {
                PdfExportTableOfContentsSceneEntry sceneEntry = entry as PdfExportTableOfContentsSceneEntry;
                if (sceneEntry != null)
                {
                    SetIndentations(sceneEntry, 1);
                    continue;
                }

                entry.Indentation = 1;
            }
        }

        /// <summary>
        /// Returns indexes in two to drop for each duplicate of the entry at idx. The entry with
        /// visible nested entries is kept over one without any. If neither has any, j is dropped.
        /// If both have some, their visible nested entries are compared pair by pair.
        /// </summary>
        private IEnumerable<int> DeleteDuplicates(PdfExportTableOfContentsEntry one, IList<PdfExportTableOfContentsEntry> two, int idx)
        {
            List<int> idxToRemove = new List<int>();
            for (int j = 0; j < two.Count; j++)
            {
                if (AreDuplicate(one, two[j]) && idx != j)
                {
                    if (one.RecursiveVisibleNestedEntriesCount == 0 && two[j].RecursiveVisibleNestedEntriesCount != 0)
                    {
                        idxToRemove.Add(idx);
                    }
                    else if (one.RecursiveVisibleNestedEntriesCount != 0 && two[j].RecursiveVisibleNestedEntriesCount == 0)
                    {
                        idxToRemove.Add(j);
                    }
                    else if (one.RecursiveVisibleNestedEntriesCount == 0 && two[j].RecursiveVisibleNestedEntriesCount == 0)
                    {
                        idxToRemove.Add(j);
                    }
                    else
                    {
                        // When both sides have visible nested entries, the side whose sequence
                        // yields null first (fewer visible entries) is dropped. Any non-duplicate
                        // pair keeps both.
                        bool duplicate = true;
                        // "dirty" way to compare two.
                        foreach (var it in one.RecursiveNestedEntries.Where(e => e.IsVisible).Zip(two[j].RecursiveNestedEntries.Where(e => e.IsVisible)))
                        {
                            if (it.Item1 == null)
                            {
                                idxToRemove.Add(idx);
                                duplicate = false;
                                break;
                            }

                            if (it.Item2 == null)
                            {
                                idxToRemove.Add(j);
                                duplicate = false;
                                break;
                            }

                            if (!AreDuplicate(it.Item1, it.Item2))
                            {
                                duplicate = false;
                                break;
                            }
                        }
                        // All paired nested entries matched, so j is dropped and idx is kept.
                        if (duplicate)
                        {
                            idxToRemove.Add(j);
                        }
                    }
                }
            }

            return idxToRemove;


        }

        /// <summary>
        /// True for the same reference, or for scene entries with equal Scene.Id and DisplayName
        /// whose parents are duplicates in turn. The recursion ends at null parents: two null
        /// parents match through the reference check, but one null parent against a non-null one
        /// does not.
        /// </summary>
        bool AreDuplicate(PdfExportTableOfContentsEntry one, PdfExportTableOfContentsEntry two)
        {
            if (one == two)
            {
                return true;
            }

            var oneScene = one as PdfExportTableOfContentsSceneEntry;
            var twoScene = two as PdfExportTableOfContentsSceneEntry;

            if (oneScene != null && twoScene != null
                && oneScene.Scene.Id == twoScene.Scene.Id
                && oneScene.DisplayName == twoScene.DisplayName)
            {
                // When either parent is hidden, the parent chain is not compared, so matching
                // scenes under a hidden parent count as duplicates.
                if ((oneScene.Parent == null || oneScene.Parent.IsVisible) && (twoScene.Parent == null || twoScene.Parent.IsVisible))
                {
                    return AreDuplicate(oneScene.Parent, twoScene.Parent);
                }
                else
                {
                    // we are invisible
                    return true;
                }
            }
            return false;
        }

        private void SetIndentations(PdfExportTableOfContentsSceneEntry root, int indentation)
        {
            root.Indentation = indentation;
            // A hidden entry passes its own depth on instead of adding a level. Example: visible
            // root at 1, its child at 2; if that child is hidden, its children stay at 2. Every
            // nested entry must be a scene entry, or Cast throws.
            root.NestedEntries.Cast<PdfExportTableOfContentsSceneEntry>().ForEach(nestedEntry => SetIndentations(nestedEntry, root.IsVisible ? root.Indentation + 1 : root.Indentation));
        }
    }
}
