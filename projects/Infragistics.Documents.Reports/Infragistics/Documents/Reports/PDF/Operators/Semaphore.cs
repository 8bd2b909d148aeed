/*
 * Keeps only one of the operators it switches between open on a PDF stream. Selecting a different
 * operator closes the current one, flushes its buffer into the stream's Content and opens the new
 * one. Reselecting the same operator does nothing, and null only closes the current one. An
 * inactive current operator is dropped without a flush.
 */
using System;

namespace Infragistics.Documents.Reports.PDF.Operators
{
    internal class Semaphore
    {
        public Semaphore(Stream stream)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            this._stream = stream;
        }

        public void Select(Operator op)
        {
            if (this._operator != op)
            {
                if (this._operator != null)
                {
                    if (this._operator.Active)
                    {
                        // Close runs before the flush so a closing marker such as ET lands in the
                        // flushed bytes.
                        this._operator.Close();
                        if (this._stream != null) this._operator.FlushWrite(new Writer(this._stream.Content));
                    }
                }
                if (op != null) if (!op.Active) op.Open();
                this._operator = op;
            }
        }

        private Stream _stream;

        private Operator _operator;
    }
}
