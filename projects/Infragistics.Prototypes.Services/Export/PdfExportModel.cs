/*
 * Holds the table of contents for a PDF export as a tree of entries and answers questions about it
 * by walking that tree. GetEntryList flattens the tree depth first, each entry before its
 * children, and the page count, the duplicate check and the non-Latin text check all run over that
 * flat list. Each query walks the tree again. SortModel reorders only the top-level entries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Services.Export
{
    public class PdfExportModel
    {
        public PdfExportModel()
        {
            TableOfContents = new List<PdfExportTableOfContentsEntry>();
        }

        public string Name { get; set; }

        // Note: We need setter as we call SortModel to sort the tree
        public IList<PdfExportTableOfContentsEntry> TableOfContents { get; private set; }

        public int TotalNumberOfPages
        {
            get
            {
                // Counts one page per entry, whether visible or not. For example, a top-level
                // scene with two nested scenes counts as three pages.
                return GetEntryList().Count();
            }
        }

        public bool AnyDuplicatedStateInToc
        {
            get
            {
                return GetEntryList().OfType<PdfExportTableOfContentsSceneEntry>().Any(c => c.IsDuplicatedInToc);                
            }
        }

        public bool HasUnicodeNonLatinCharactersInContent
        {
            get
            {
                // Checks every display name, top-level or nested, to decide whether content needs
                // a non-Latin font.
                return GetEntryList().Any(entry => HasUnicodeNonLatinCharacters(entry.DisplayName));
            }
        }

        public bool ContainsScene(Scene scene)
        {
            return GetSceneEntryList().Any(e => e.Scene == scene);
        }

        public void SortModel()
        {
            // Connected entries come first, since false sorts before true. Then flow entries come
            // before scene entries, then larger subtrees come first, then entries sort by name.
            // Only the top level is reordered. The list is replaced by a new one, so a reference
            // held to the old list keeps the old order.
            TableOfContents = TableOfContents
                .OrderBy(t => t.IsDisconnected)
                .ThenBy(t => t is PdfExportTableOfContentsFlowEntry ? 0 : 1)
                .ThenByDescending(t => t.RecursiveNestedEntriesCount)
                .ThenBy(t => t.Name)
                .ToList();
        }

        /// <summary>
        /// Returns the flat list representation of the whole model. Useful for num. pages calculation.
        /// </summary>
        /// <returns>The model entry list.</returns>
        public IEnumerable<PdfExportTableOfContentsEntry> GetEntryList()
        {
            return TableOfContents.SelectMany(GetEntryList);
        }

        public IEnumerable<PdfExportTableOfContentsSceneEntry> GetSceneEntryList()
        {
            return TableOfContents
                .Where(e => e is PdfExportTableOfContentsSceneEntry)
                .Cast<PdfExportTableOfContentsSceneEntry>()
                .SelectMany(e => e.GetSceneEntryList());
        }

        /// <summary>
        /// Descends only through scene entries. A flow entry is yielded, but its own nested entries
        /// are not, while each child of a scene entry is flattened the same way.
        /// </summary>
        public IEnumerable<PdfExportTableOfContentsEntry> GetEntryList(PdfExportTableOfContentsEntry root)
        {
            yield return root;
            var sceneEntry = root as PdfExportTableOfContentsSceneEntry;
            if (sceneEntry != null)
            {
                foreach (var entry in sceneEntry.NestedEntries.SelectMany(GetEntryList))
                {
                    yield return entry;
                }
            }
        }

        private bool HasUnicodeNonLatinCharacters(string text)
        {
            // Returns true as soon as one character is in the OtherLetter category, which holds
            // letters without case such as CJK ideographs. Latin letters fall in the upper and
            // lower case categories, so "Plan" gives false and a name containing one kanji gives
            // true.
            return text.Select(c => char.GetUnicodeCategory(c)).Any(cat => cat == UnicodeCategory.OtherLetter);
        }
    }
}
