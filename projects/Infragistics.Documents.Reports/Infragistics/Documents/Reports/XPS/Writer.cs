/*
 * Wraps an XmlTextWriter around a caller-supplied MemoryStream so XPS markup can be written
 * through a small set of virtual element, attribute, content and end calls. Callers open an
 * element, set its attributes before writing any content, and close elements in nesting order,
 * because XmlTextWriter rejects attributes that come after content. Values are normalized on the
 * way out: null or empty strings are skipped, numbers and matrices go through Converter, and dates
 * are turned into UTC text. Every method is virtual so a subclass can replace the underlying
 * writer.
 */
using System;
using System.IO;
using System.Xml;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Utils;
using System.Text;
using Matrix = Infragistics.Documents.Reports.Graphics.Matrix;

namespace Infragistics.Documents.Reports.XPS
{
    /// <summary>
    /// Used by any classes shared between WPF and Silverlight
    /// </summary>
    internal class Writer
    {
        #region Member Variables

        /// <summary>
        /// Protected so subclasses that skip the stream constructor can assign it themselves; the
        /// Stream property hands the same instance back.
        /// </summary>
        protected MemoryStream _stream;

        private XmlTextWriter _writer;
        
        #endregion //Member Variables

        #region Constructor

        /// <summary>
        /// Creates neither a stream nor an XML writer, so a subclass using it must set _stream and
        /// override every method that touches _writer, as WriterSilverlight does.
        /// </summary>
        public Writer()
        {
        }

        public Writer(MemoryStream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            _stream = stream;

            // The text writer buffers its output, so Flush must be called before the contents of
            // Stream are read.
            _writer = new XmlTextWriter(_stream, Encoding.UTF8);
            _writer.Formatting = Formatting.Indented;
            _writer.IndentChar = '\t';
            _writer.Indentation = 1;
            _writer.QuoteChar = '"';
        }
        #endregion //Constructor

        #region Public Properties

        public MemoryStream Stream
        {
            get { return _stream; }
        } 
        
        #endregion //Public Properties

        #region Public Methods

        public virtual void EndDocument()
        {
            _writer.WriteEndDocument();
        }

        public virtual void EndElement()
        {
            _writer.WriteEndElement();
        }

        public virtual void Flush()
        {
            _writer.Flush();
        }

        public virtual void SetAttribute(string name, string value)
        {
            // A null or empty value writes no attribute at all, so callers can pass optional
            // attributes without checking them first.
            if (!string.IsNullOrEmpty(value))
                _writer.WriteAttributeString(name, value);
        }

        public virtual void SetAttribute(string name, int value)
        {
            _writer.WriteAttributeString(name, value.ToString());
        }

        public virtual void SetAttribute(string name, float value)
        {
            _writer.WriteAttributeString(name, Converter.ToString(value, 3));
        }

        public virtual void SetAttribute(string name, Matrix value)
        {
            // A null matrix writes no attribute, just as an empty string does.
            if (value != null)
                _writer.WriteAttributeString(name, Converter.ToString(value));
        }

        public virtual void StartDocument()
        {
            _writer.WriteStartDocument();
        }

        public virtual void StartElement(string name)
        {
            _writer.WriteStartElement(name);
        }

        public virtual void StartElementWithNamespace(string name, string nmspace)
        {
            _writer.WriteStartElement(name, nmspace);
        }

        public virtual void WriteComment(string value)
        {
            if (value != null)
            _writer.WriteComment(value);
        }

        public virtual void WriteContent(string value)
        {
            if (value != null)
            _writer.WriteString(value);
        }

        public virtual void WriteContent(DateTime value)
        {
            // The value is converted to UTC and written to whole seconds with a literal Z, so
            // fractional seconds are dropped; a value of Unspecified kind is treated as local time
            // by ToUniversalTime.
            _writer.WriteString(value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", Converter.DateTimeFormatInfo));
        }
        #endregion //Public Methods
    }
}
