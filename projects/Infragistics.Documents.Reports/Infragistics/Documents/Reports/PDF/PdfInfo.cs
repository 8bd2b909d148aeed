/*
 * Holds the document information entries and writes them as one PDF dictionary object. The
 * standard string entries are written only when non-empty, CreationDate is always written, and
 * ModDate only when Modified is later than Created. Entries from AddProperty are kept in a
 * separate dictionary and appended after the standard keys at write time.
 */
using System;
using Infragistics.Documents.Reports.PDF.Atoms;
using String = Infragistics.Documents.Reports.PDF.Atoms.String;

namespace Infragistics.Documents.Reports.PDF
{
    internal class PdfInfo : Object, IPdfInfo
    {
        /// <summary>
        /// Created and Modified come from two separate DateTime.Now reads and can differ slightly;
        /// when Modified ends up later, Write also emits ModDate.
        /// </summary>
        public PdfInfo()
        {
            this._created = DateTime.Now;
            this._modified = DateTime.Now;
            this._dictionary = new Dictionary();
        }

        public string Author
        {
            get
            {
                return this._author;
            }
            set
            {
                this._author = value;
            }
        }

        public DateTime Created
        {
            get
            {
                return this._created;
            }
            set
            {
                this._created = value;
            }
        }

        public string Creator
        {
            get
            {
                return this._creator;
            }
            set
            {
                this._creator = value;
            }
        }

        public string Keywords
        {
            get
            {
                return this._keywords;
            }
            set
            {
                this._keywords = value;
            }
        }

        public DateTime Modified
        {
            get
            {
                return this._modified;
            }
            set
            {
                this._modified = value;
            }
        }

        public string Producer
        {
            get
            {
                return this._producer;
            }
            set
            {
                this._producer = value;
            }
        }

        public string Subject
        {
            get
            {
                return this._subject;
            }
            set
            {
                this._subject = value;
            }
        }

        public string Title
        {
            get
            {
                return this._title;
            }
            set
            {
                this._title = value;
            }
        }

        /// <summary>
        /// Stores a custom key and string value for Write to append; both must be non-null, and the
        /// name is used as given for the PDF key.
        /// </summary>
        public void AddProperty(string name, string value)
        {
            if (name == null) throw new ArgumentNullException("name");
            if (value == null) throw new ArgumentNullException("value");
            this._dictionary.Add(new Name(name), new String(value));
        }

        public override void Write(Writer writer)
        {
            // Starts the indirect object as the id followed by generation 0 and obj.
            writer.Write(this._id);
            writer.Write(" 0 obj");
            writer.Write((byte)'\n');
            Dictionary dictionary = new Dictionary();
            dictionary.WrapBound = 1;
            // Null and empty strings are skipped alike, so setting a property to an empty string
            // leaves it out of the output.
            if (!string.IsNullOrEmpty(this._author)) dictionary.Add(new Name("Author"), new String(this._author));
            if (!string.IsNullOrEmpty(this._creator)) dictionary.Add(new Name("Creator"), new String(this._creator));
            if (!string.IsNullOrEmpty(this._producer)) dictionary.Add(new Name("Producer"), new String(this._producer));
            if (!string.IsNullOrEmpty(this._title)) dictionary.Add(new Name("Title"), new String(this._title));
            if (!string.IsNullOrEmpty(this._subject)) dictionary.Add(new Name("Subject"), new String(this._subject));
            if (!string.IsNullOrEmpty(this._keywords)) dictionary.Add(new Name("Keywords"), new String(this._keywords));
            dictionary.Add(new Name("CreationDate"), new Date(this._created));
            // CompareTo greater than 0 means strictly later, so equal times, or a Modified earlier
            // than Created, leave ModDate out.
            if (this._modified.CompareTo(this._created) > 0) dictionary.Add(new Name("ModDate"), new Date(this._modified));
            // Custom entries are copied into a fresh dictionary on each Write, after the standard
            // ones, so the stored set is not altered.
            foreach (Dictionary.Entry entry in this._dictionary)
            {
                dictionary.Add(entry);
            }
            dictionary.Write(writer);
            writer.Write((byte)'\n');
            writer.Write("endobj");
            writer.Write((byte)'\n');
        }

        private string _author;

        private string _creator;

        private string _producer;

        private string _title;

        private string _subject;

        private string _keywords;

        private DateTime _created;

        private DateTime _modified;

        private Dictionary _dictionary;
    }
}
