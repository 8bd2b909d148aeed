/*
 * Node of a bookmark outline tree: each node keeps its parent, its level, the Text it titles, and
 * its own list of child nodes. AddBookmark grows the tree because it both links the new node back
 * to this one and appends it to Content. GetTitle reduces the node's Text to a one-line string.
 */
using System;
using Text = Infragistics.Documents.Reports.Report.Text;
using Text_Atoms = Infragistics.Documents.Reports.Report.Text.Atoms;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Report.Bookmarks
{
    internal class Bookmark
    {
        /// <summary>
        /// Null for a node made with the parameterless constructor; AddBookmark always sets it to
        /// the node that created the child.
        /// </summary>
        private Bookmark _parent;
        private BookmarkLevel _level;
        private Text.Text _text;
        private BookmarkCollection _content;

        public Bookmark()
        {
            _content = new BookmarkCollection();
        }

        public Bookmark( Bookmark parent, BookmarkLevel level, Text.Text text )
            : this()
        {

            _parent = parent;
            _level = level;
            _text = text;
        }

        public BookmarkCollection Content
        {
            get
            {

                return _content;
            }
        }

        public BookmarkLevel Level
        {
            get
            {

                return _level;
            }
        }

        public Bookmark Parent
        {
            get
            {

                return _parent;
            }
        }

        public Text.Text Text
        {
            get
            {

                return _text;
            }
        }

        public Bookmark AddBookmark( BookmarkLevel level, Text.Text text )
        {
            Bookmark value = new Bookmark( this, level, text );

            _content.Add( value );

            return value;
        }

        /// <summary>
        /// Caption wins when it is set; otherwise the title is built atom by atom. Each Char atom
        /// is kept, with newline and tab turned into a space so the title stays on one line. Target
        /// atoms add nothing, and any other atom adds one space. Example: atoms 'A', tab, 'B',
        /// Target, 'C' give "A BC".
        /// </summary>
        public String GetTitle()
        {
            if( _text.Caption != null )
                return _text.Caption;
            else
            {
                CharBuffer cb = new CharBuffer();

                foreach( Text_Atoms.Atom atom in _text.Atoms )
                {
                    switch( atom.Type )
                    {
                        case Text_Atoms.AtomType.Char:

                            Char c = ( (Text_Atoms.Char)atom ).Value;

                            if( c == '\n' || c == '\t' )
                                c = ' ';

                            cb.Add( c );

                            break;

                        case Text_Atoms.AtomType.Target:
                            // Skip this ...
                            break;

                        default:
                            cb.Add( ' ' );
                            break;
                    }
                }

                return cb.ToString();
            }
        }
    }
}
