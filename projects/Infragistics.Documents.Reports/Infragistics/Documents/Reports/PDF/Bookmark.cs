/*
 * Builds a PDF outline as a tree of Bookmark nodes and writes each node as an indirect object.
 * AddBookmark creates a child with a page destination, appends it to this node's list and
 * registers it with the document. Write links each node to its parent, its first and last child,
 * and its neighbours. Neighbours are found by the node's position in the parent's list, and the
 * visible-descendant count comes from the recursive Count.
 */
using System;
using Infragistics.Documents.Reports.PDF.Atoms;
using String = Infragistics.Documents.Reports.PDF.Atoms.String;

namespace Infragistics.Documents.Reports.PDF
{
    /// <summary>
    /// One outline node; the node without a parent is the root Outlines dictionary and holds only
    /// First, Last and Count.
    /// </summary>
    internal class Bookmark : Object, IBookmark
    {
        public Bookmark()
        {
            // Every constructor runs this one, so the child list is never null and Count and Write
            // can read it without checks.
            this._content = new BookmarkCollection();
        }

        public Bookmark(Bookmark parent, Destination destination, string title, bool opened)
            : this()
        {
            this._parent = parent;
            this._destination = destination;
            this._title = title;
            this._opened = opened;
        }

        private BookmarkCollection Content
        {
            get
            {
                return this._content;
            }
        }

        /// <summary>
        /// Counts visible descendants: a closed or empty child counts as one, an open child counts
        /// as one plus its own count. The result is negative when this node is closed.
        /// </summary>
        private int Count
        {
            get
            {
                int count = 0;
                int length = this._content.Count;
                for (int i = 0; i < length; i++)
                {
                    Bookmark bookmark = this._content[i];
                    // Example: an open node has child A (closed, three children) and child B
                    // (open, two childless children). A adds 1 and B adds 1 + 2, so the total is
                    // 4; if the node itself were closed, the result would be -4.
                    if (!bookmark.Opened || bookmark.Content.Count == 0) count++;
                    else count += 1 + bookmark.Count;
                }
                if (!this._opened) count = -count;
                return count;
            }
        }

        private bool Opened
        {
            get
            {
                return this._opened;
            }
        }

        public IBookmark AddBookmark(int pageIndex, float x, float y, string title, bool opened)
        {
            if (title == null) throw new ArgumentNullException("title");
            PdfPage page = this._document.Pages[pageIndex];
            // Destination y is flipped against page height, since PDF places y = 0 at the bottom.
            Bookmark bookmark = new Bookmark(this, new Destination(page, x, page.Height - y), title, opened);
            this._content.Add(bookmark);
            // The node is registered with the document as well as with its parent, because the
            // parent's First and Last and the siblings' Prev and Next refer to it by Reference.
            this._document.Add(bookmark);
            return bookmark;
        }

        public override void Write(Writer writer)
        {
            writer.Write(this._id);
            writer.Write(" 0 obj");
            writer.Write((byte)'\n');
            Dictionary dictionary = new Dictionary();
            dictionary.WrapBound = 1;
            if (this._parent == null)
            {
                dictionary.Add(new Name("Type"), new Name("Outlines"));
            }
            else
            {                
                dictionary.Add(new Name("Parent"), new Reference(this._parent));
                // Title and Dest are optional here, because the public constructor accepts null
                // for both.
                if (this._title != null) dictionary.Add(new Name("Title"), new String(this._title));
                if (this._destination != null) dictionary.Add(new Name("Dest"), this._destination);
            }
            int contentCount = this._content.Count;
            if (contentCount > 0)
            {
                dictionary.Add(new Name("First"), new Reference(this._content[0]));
                dictionary.Add(new Name("Last"), new Reference(this._content[contentCount - 1]));
            }
            int count = this.Count;
            if (this._parent != null)
            {
                contentCount = this._parent.Content.Count;
                // Prev and Next come from the node's position in the parent's list. For the third
                // of five children, Prev is the second and Next is the fourth. The first child
                // gets no Prev and the last no Next. If IndexOf finds no match and returns -1,
                // both are left out.
                int index = this._parent.Content.IndexOf(this);
                if (index != -1)
                {
                    if (index > 0) dictionary.Add(new Name("Prev"), new Reference(this._parent.Content[index - 1]));
                    if (index < (contentCount - 1)) dictionary.Add(new Name("Next"), new Reference(this._parent.Content[index + 1]));
                }
                // A node with no children has a count of zero and writes no Count. A closed node
                // writes its count as negative.
                if (count != 0) dictionary.Add(new Name("Count"), new Integer(count));
            }
            else
            {
                // The root's count is always written as positive.
                if (count < 0) count = -count;
                if (count != 0) dictionary.Add(new Name("Count"), new Integer(count));
            }
            dictionary.Write(writer);
            writer.Write((byte)'\n');
            writer.Write("endobj");
            writer.Write((byte)'\n');
        }

        private Bookmark _parent;

        private Destination _destination;

        private string _title;

        private bool _opened;

        private BookmarkCollection _content;
    }
}
