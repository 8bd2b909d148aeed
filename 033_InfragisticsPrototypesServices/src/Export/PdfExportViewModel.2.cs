using System;
using System.Collections.Generic;
using System.Linq;

using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Services.Export
{
    /// <summary>
    /// Provides the view model of a <see cref="PdfExportModel"/>.
    /// </summary>
    public class PdfExportViewModel
    {
        private readonly PdfExportModel _model;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfExportViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public PdfExportViewModel(PdfExportModel model)
        {
            _model = model;
            SetIndentation();
        }

        /// <summary>
        /// Gets a value indicating whether the TOC should be displayed.
        /// </summary>
        /// <value>
        /// <c>true</c> if the TOC should be displayed; otherwise, <c>false</c>.
        /// </value>
        public bool ShouldDisplayToc
        {
            // Two or more visible pages after pruning are needed to show a table of contents, so a
            // single-screen export gets none.
            get { return TotalNumberOfPages > 1; }
        }

        /// <summary>
        /// Gets a value indicating whether the scene has unicode non latin characters in content.
        /// </summary>
        /// <value>
        /// <c>true</c> if the scene has unicode non latin characters in the content; otherwise, <c>false</c>.
        /// </value>
        public bool HasUnicodeNonLatinCharactersInContent
        {
            get { return _model.HasUnicodeNonLatinCharactersInContent; }
        }

        /// <summary>
        /// Gets the name of the scene.
        /// </summary>
        /// <value>
        /// The name of the scene.
        /// </value>
        public string Name
        {
            get { return _model.Name; }
        }

        /// <summary>
        /// Gets a value indicating whether there are states duplicated in the TOC.
        /// </summary>
        /// <value>
        /// <c>true</c> if there are states duplicated in the TOC; otherwise, <c>false</c>.
        /// </value>
        public bool AnyDuplicatedStateInToc
        {
            get { return _model.AnyDuplicatedStateInToc; }
        }

        /// <summary>
        /// Gets the total number of pages in the scene to be exported.
        /// </summary>
        /// <value>
        /// The total number of pages.
        /// </value>
        public int TotalNumberOfPages
        {
            // Rebuilds and prunes the entry list on every read, so the count is never cached and
            // matches what GetEntryList returns.
            get { return GetEntryList().Count; }
        }

        /// <summary>
        /// Gets the entry list.
        /// </summary>
        /// <returns>Entry list.</returns>
        public IList<PdfExportTableOfContentsEntry> GetEntryList()
        {
            // Hidden entries are filtered out before pruning, so duplicates are judged only among
            // entries that will appear.
            var toc = _model.GetEntryList().Where(e => e.IsVisible).ToList();
            PruneDuplicates(toc);
            return toc;
        }

        /// <summary>
        /// Collects every index to drop first and removes them highest first, so earlier removals
        /// never shift the indexes still pending.
        /// </summary>
        private void PruneDuplicates(IList<PdfExportTableOfContentsEntry> toc)
        {
            var allDeletes = new List<int>();
            for (int i = 0; i < toc.Count; i++)
            {
                // An entry already marked for deletion is not used as a reference, so it cannot
                // also cause its duplicate to be removed.
                if (!allDeletes.Contains(i))
                {
                    allDeletes.AddRange(DeleteDuplicates(toc[i], toc, i));
                }
            }

            // Distinct is needed because the same index can be reported by several pairs; removing
            // it twice would drop an unrelated entry.
            foreach (var i in allDeletes.Distinct().OrderByDescending(i => i))
            {
                toc.RemoveAt(i);
            }
        }

        /// <summary>
        /// Sets the indentation with a recursive algorithm, ignoring hidden items.
        /// </summary>
        private void SetIndentation()
        {
            // Roots start at indentation 1; nested levels are added by SetIndentations.
            foreach (var root in _model.TableOfContents)
            {
                var se = root as PdfExportTableOfContentsSceneEntry;
                if (se != null)
                {
                    SetIndentations(se, 1);
                }
                else
                {
                    root.Indentation = 1; // Handle situation where the root is not a scene.
                }
            }
        }

        /// <summary>
        /// Returns indexes in the list to delete for entries that duplicate the one at idx, keeping
        /// the one that has visible nested entries when only one does.
        /// </summary>
        private IEnumerable<int> DeleteDuplicates(PdfExportTableOfContentsEntry one, IList<PdfExportTableOfContentsEntry> two, int idx)
        {
            var deletes = new List<int>();
            for (int i = 0; i < two.Count; i++)
            {
                if (AreDuplicate(one, two[i]) && idx != i)
                {
                    // When exactly one of the pair has visible nested entries, the leaf one is
                    // dropped, whichever side it is on.
                    if (one.RecursiveVisibleNestedEntriesCount == 0 && two[i].RecursiveVisibleNestedEntriesCount != 0)
                    {
                        deletes.Add(idx);
                    }
                    else if (one.RecursiveVisibleNestedEntriesCount != 0 && two[i].RecursiveVisibleNestedEntriesCount == 0)
                    {
                        deletes.Add(i);
                    }
                    else if (one.RecursiveVisibleNestedEntriesCount == 0 && two[i].RecursiveVisibleNestedEntriesCount == 0)
                    {
                        deletes.Add(i);
                    }
                    else
                    {
                        bool fullIsDup = true;
                        // Zip pairs visible nested entries position by position; a null side means
                        // that list ran out first, and the shorter entry is the one dropped.
                        foreach (var tuple in one.RecursiveNestedEntries.Where(e => e.IsVisible).Zip(two[i].RecursiveNestedEntries.Where(e => e.IsVisible)))
                        {
                            if (tuple.Item1 == null)
                            {
                                deletes.Add(idx);
                                fullIsDup = false;
                                break;
                            }

                            if (tuple.Item2 == null)
                            {
                                deletes.Add(i);
                                fullIsDup = false;
                                break;
                            }

                            if (!AreDuplicate(tuple.Item1, tuple.Item2))
                            {
                                fullIsDup = false;
                                break;
                            }
                        }

                        // Only a pair whose visible nested entries all match pairwise is a full
                        // duplicate; then the later side is dropped.
                        if (fullIsDup)
                        {
                            deletes.Add(i);
                        }
                    }
                }
            }

            return deletes;
        }

        /// <summary>
        /// Two scene entries are duplicates when scene id and display name match, and, while both
        /// parents are visible or absent, their parents are duplicates too.
        /// </summary>
        private bool AreDuplicate(PdfExportTableOfContentsEntry one, PdfExportTableOfContentsEntry two)
        {
            if (one == two)
            {
                return true;
            }

            var oneState   = one as PdfExportTableOfContentsSceneEntry;
            var twoState   = two as PdfExportTableOfContentsSceneEntry;

            if (oneState != null && twoState != null && oneState.Scene.Id == twoState.Scene.Id && oneState.DisplayName == twoState.DisplayName)
            {
                // A hidden parent stops the upward comparison, so a match under a hidden parent
                // counts as a duplicate without checking further.
                if ((oneState.Parent == null || oneState.Parent.IsVisible) && (twoState.Parent == null || twoState.Parent.IsVisible))
                {
                    // Both parents are null at a root pair, which the reference-equality check
                    // above returns as true.
                    return AreDuplicate(oneState.Parent, twoState.Parent);
                }

                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Sets the state indentations.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="indentation">The indentation.</param>
        private void SetIndentations(PdfExportTableOfContentsSceneEntry root, int indentation)
        {
            root.Indentation = indentation;
            // Every nested entry is cast to a scene entry, so a nested entry of another type
            // throws here.
            root.NestedEntries.Cast<PdfExportTableOfContentsSceneEntry>().ForEach(nestedEntry =>
            {
                // A hidden entry passes its own indentation on unchanged, so its children sit at
                // its level instead of one deeper.
                SetIndentations(nestedEntry, root.IsVisible ? (root.Indentation + 1) : root.Indentation);
            });
        }

    }
}
