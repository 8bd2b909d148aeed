/*
 * Defines the nodes of the PDF export table of contents: an abstract entry with shared page, image
 * and visibility data, a flow entry and a scene entry. Each entry owns a NestedEntries list, and
 * together these form a tree. The recursive properties walk that tree depth first, yielding each
 * child followed by its own descendants. Flow and scene entries differ in how they build hyperlink
 * anchors, thumbnail ids and display names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Services.Export
{
    public abstract class PdfExportTableOfContentsEntry
    {
        protected PdfExportTableOfContentsEntry()
        {
            NestedEntries = new List<PdfExportTableOfContentsEntry>();
        }

        public IDocument Document { get; set; }

        /// <summary>
        /// Created empty by the constructor and never replaced, so children are added to this list
        /// in place.
        /// </summary>
        public IList<PdfExportTableOfContentsEntry> NestedEntries { get; private set; }

        public bool IsRootScene
        {
            get
            {
                return this is PdfExportTableOfContentsSceneEntry && ((PdfExportTableOfContentsSceneEntry)this).Scene.IsRootScene;
            }
        }

        public int RecursiveVisibleNestedEntriesCount
        {
            get
            {
                // Counts only descendants with IsVisible set, while RecursiveNestedEntriesCount
                // counts all descendants.
                return RecursiveNestedEntries.Count(e => e.IsVisible);
            }
        }

        public int RecursiveNestedEntriesCount
        {
            get
            {
                return RecursiveNestedEntries.Count();
            }
        }

        /// <summary>
        /// Walks all descendants in pre-order but does not yield the entry itself. For children A
        /// (which has child A1) and B, it yields A, A1, B, so RecursiveNestedEntriesCount is 3. As
        /// an iterator, it walks the tree again on each enumeration.
        /// </summary>
        public IEnumerable<PdfExportTableOfContentsEntry> RecursiveNestedEntries
        {
            get
            {
                foreach (var entry in NestedEntries)
                {
                    yield return entry;
                    foreach (var nestedEntry in entry.RecursiveNestedEntries)
                    {
                        yield return nestedEntry;
                    }
                }
            }
        }

        public int Indentation { get; set; }

        public string Name { get; set; }

        public int PageNumber { get; set; }

        public DocRef DocRef { get; set; }

        /// <summary>
        /// Produces the page image when invoked instead of storing a bitmap on the entry.
        /// </summary>
        public Func<WriteableBitmap> ScreenShootBitmap { get; set; }

        public int ImageWidth { get; set; }

        public int ImageHeight { get; set; }

        public bool IsVisible { get; set; }

        public bool IsDisconnected { get; set; }

        public virtual string ThumbnailId
        {
            get
            {
                // Flow entries are keyed by their document alone; scene entries override this to
                // add the scene id.
                return DocRef.FullName;
            }
        }

        public abstract string HyperlinkAnchor { get; }

        public abstract string DisplayName { get; set; }

        public override string ToString()
        {
            return Name + " visible: " + IsVisible + " children: " + NestedEntries.Count + " indentation: " + Indentation;
        }
    }

    public class PdfExportTableOfContentsFlowEntry : PdfExportTableOfContentsEntry
    {
        public PdfExportTableOfContentsFlowEntry()
        {
            // Flow entries start visible, while scene entries keep the default of false until it
            // is set.
            IsVisible = true;
        }

        public override string HyperlinkAnchor
        {
            get
            {
                return Name;
            }
        }

        public override string DisplayName
        {
            get { return Name; }
            // The display name always follows Name, and any value assigned here is discarded.
            set
            {
            }
        }
    }


    public class PdfExportTableOfContentsSceneEntry : PdfExportTableOfContentsEntry
    {
        public PdfExportTableOfContentsSceneEntry()
        {
            // These start non-null, so comparisons and concatenations on them work before they are
            // assigned.
            TocEntryFirstBlock = string.Empty;
            TocEntrySecondBlock = string.Empty;
            DefaultName = string.Empty;
            Interaction = string.Empty;
        }

        public string Interaction { get; set; }

        public Scene Scene { get; set; }

        public string TocEntryFirstBlock { get; set; }

        public string TocEntrySecondBlock { get; set; }

        public string DefaultName { get; set; }

        public override string ThumbnailId
        {
            get
            {
                // For a DocRef named Home and a scene id of 4, this gives Home#4.
                return DocRef.FullName + "#" + Scene.Id;
            }
        }

        public bool IsDefaultName
        {
            get
            {
                return Name == DefaultName;
            }
        }

        public override string HyperlinkAnchor
        {
            get
            {
                // Without a DocRef, the anchor is the scene id alone. With a DocRef named Home and
                // scene id 4, it is Home-4, which keeps apart scenes that share an id but belong
                // to different documents.
                return (DocRef != null ? DocRef.FullName + "-" : string.Empty) + Scene.Id;
            }
        }

        public override string DisplayName { get; set; }

        public bool IsDuplicatedInToc { get; set; }

        public IEnumerable<PdfExportTableOfContentsSceneEntry> GetSceneEntryList()
        {
            yield return this;
            // Yields this entry first, then each nested entry's own list, in pre-order. Every
            // nested entry must be a scene entry, because Cast throws on any other type.
            foreach (var sceneEntry in NestedEntries.Cast<PdfExportTableOfContentsSceneEntry>().SelectMany(entry => entry.GetSceneEntryList()))
            {
                yield return sceneEntry;
            }
        }

        public PdfExportTableOfContentsSceneEntry Parent { get; set; }
    }
}
