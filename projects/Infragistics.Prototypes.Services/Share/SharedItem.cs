/*
 * Immutable pairing of a File with its DataObject content and a flag that says whether the item is
 * listed in the table of contents. All values are set once in the constructor and exposed through
 * read-only properties.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services.Share
{
    public class SharedItem
    {
        private readonly File _file;
        private readonly DataObject _content;
        private readonly bool _includeOnToc;

        /// <summary>
        /// The constructor uses DataContract.Assert to require a non-null file and content, so the
        /// File and Content getters are not expected to return null.
        /// </summary>
        public SharedItem(File file, DataObject content, bool includeOnToc)
        {
            DataContract.Assert(file != null);
            DataContract.Assert(content != null);

            _file = file;
            _content = content;
            _includeOnToc = includeOnToc;
        }

        public File File
        {
            get { return _file; }
        }

        public DataObject Content
        {
            get { return _content; }
        }

        public bool IncludeOnToc
        {
            get { return _includeOnToc; }
        }
    }
}
