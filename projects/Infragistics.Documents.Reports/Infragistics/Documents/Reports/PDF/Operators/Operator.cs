/*
 * Base for the content-stream writers. Each subclass writes operators into its own in-memory
 * buffer, but only while Open has set the active flag, and then marks the buffer non-empty.
 * FlushWrite copies the buffered bytes to another writer and starts a fresh buffer, so each byte
 * is moved out once; an empty buffer is left untouched.
 */
using System.IO;

namespace Infragistics.Documents.Reports.PDF.Operators
{
    internal class Operator
    {
        public Operator()
        {
            this._stream = new MemoryStream();
            this._writer = new Writer(this._stream);
            this._empty = true;
        }

        public virtual void Close()
        {
            this._active = false;
        }

        public virtual void Open()
        {
            this._active = true;
        }

        public bool Active
        {
            get
            {
                return this._active;
            }
        }

        public void FlushWrite(Writer writer)
        {
            if (!this._empty)
            {
                writer.WriteUnchecked(this._stream.ToArray());
                this._stream = new MemoryStream();
                this._writer = new Writer(this._stream);
                this._empty = true;
            }
        }

        protected MemoryStream _stream;

        protected Writer _writer;

        protected bool _active;

        protected bool _empty;
    }
}
