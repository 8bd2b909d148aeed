/*
 * Writes the same markup as Writer, but through an XmlWriter built from XmlWriterSettings, and
 * overrides every base method so the base class's writer is never used. Element and attribute
 * names given as "prefix:local" are split at the colon and passed to XmlWriter as a separate
 * prefix and local name. No XML declaration is written, so StartDocument does nothing, and
 * repeated namespace declarations are dropped. Callers still pair StartElement with EndElement in
 * nesting order and call Flush before reading the stream.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.XPS
{
    internal class WriterSilverlight : Writer
    {
        #region Member Variables

        /// <summary>
        /// As the xml is generated, it is written directly into the local stream
        /// </summary>
        private XmlWriter _writer;

        #endregion //Member Variables

        #region Constructor

        /// <summary>
        /// The base parameterless constructor runs first and leaves the base _writer null; this
        /// class keeps its own private _writer, which is a separate field.
        /// </summary>
        public WriterSilverlight(MemoryStream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            _stream = stream;

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            settings.Indent = true;
            settings.IndentChars = "\t";
            settings.OmitXmlDeclaration = true;
            // A namespace that an enclosing element has already declared is not declared again
            // when StartElementWithNamespace repeats it.
            settings.NamespaceHandling = NamespaceHandling.OmitDuplicates;

            // XmlWriter.Create writes into _stream but buffers its output until Flush or
            // EndDocument.
            _writer = XmlWriter.Create(_stream, settings);
        }

        #endregion //Constructor

        #region Public Methods

        public override void SetAttribute(string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
                if (name.Contains(":")) // The text contains a prefix so
                {
                    // For example "x:Name" gives prefix "x" and local name "Name"; any text after
                    // a second colon is not used.
                    string[] parts = name.Split(':');
                    string prefix = parts[0];
                    string strName = parts[1];
                    SetAttribute(prefix, strName, value);
                }
                else
                {
                    _writer.WriteAttributeString(name, value);
                }
        }

        public void SetAttribute(string prefix, string name, string value)
        {
            // No namespace URI is passed here, so XmlWriter resolves the prefix against the
            // declarations in scope and fails if the prefix is undeclared.
            if (!string.IsNullOrEmpty(value))
                _writer.WriteAttributeString(prefix, name, null, value);
        }

        public override void StartElementWithNamespace(string name, string xmlNamespace)
        {
            if (name.Contains(":")) // The text contains a prefix so
            {
                string[] parts = name.Split(':');
                string prefix = parts[0];
                string strName = parts[1];
                _writer.WriteStartElement(prefix, strName, xmlNamespace);
            }
            else
            {
                // With a null prefix, XmlWriter reuses a prefix already bound to xmlNamespace or
                // otherwise declares it as the default namespace.
                _writer.WriteStartElement(null, name, xmlNamespace);
            }
        }

        public override void StartElement(string name)
        {
            if (name.Contains(":")) // The text contains a prefix so
            {
                string[] parts = name.Split(':');
                string prefix = parts[0];
                string strName = parts[1];
                // A null namespace means the prefix must already be bound by an enclosing element.
                _writer.WriteStartElement(prefix, strName, null);
            }
            else
            {
                // An unprefixed name takes the default namespace in scope.
                _writer.WriteStartElement(name, null);
            }
        }

        public override void SetAttribute(string name, int value)
        {
            _writer.WriteAttributeString(name, value.ToString());
        }

        public override void SetAttribute(string name, float value)
        {
            _writer.WriteAttributeString(name, Converter.ToString(value, 3));
        }

        public override void SetAttribute(string name, Matrix value)
        {
            if (value != null)
                _writer.WriteAttributeString(name, Converter.ToString(value));
        }

        public override void EndElement()
        {
            _writer.WriteEndElement();
        }

        public override void Flush()
        {
            _writer.Flush();
        }

        // The xml declaration is omitted, so there is nothing to write here.
        public override void StartDocument()
        {
        }

        public override void EndDocument()
        {
            // Closes any elements that are still open before the document ends.
            _writer.WriteEndDocument();
        }

        public override void WriteContent(string value)
        {
            if (value != null)
                _writer.WriteString(value);
        }

        public override void WriteContent(DateTime value)
        {
            _writer.WriteString(value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", Converter.DateTimeFormatInfo));
        }

        public override void WriteComment(string value)
        {
            if (value != null)
                _writer.WriteComment(value);
        }

        #endregion //Public Methods
    }
}
