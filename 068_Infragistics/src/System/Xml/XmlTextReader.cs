/*
 * Wraps a System.Xml XmlReader created from a stream or text reader and forwards each read,
 * navigation and attribute call to it, keeping XmlTextReader-style member names. All parsing state
 * lives in the wrapped reader, so the usual XmlReader order holds: call Read before inspecting
 * node properties and Close when done. The file-name constructor throws instead of opening
 * anything.
 */
using System.IO;
using System;
using System.Xml;

namespace System.Xml
{
	/// <summary>
	/// This class wraps an XmlReader.
	///</summary>
	public class XmlTextReader
	{
		#region WhitespaceHandling

		/// <summary>
		/// Starts as WhitespaceHandling.All until a caller sets it.
		/// </summary>
		private WhitespaceHandling _WhitespaceHandling = WhitespaceHandling.All;

		internal WhitespaceHandling WhitespaceHandling
		{
			get { return _WhitespaceHandling; }
			set { _WhitespaceHandling = value; }
		} 

		#endregion // WhitespaceHandling 

		#region IsEmptyElement

		/// <summary>
		/// Gets a value that indicates whether the current node is an empty element (for example, &lt;MyElement/&gt;).
		///</summary>
		internal bool IsEmptyElement
		{
			get { return this._reader.IsEmptyElement; }
		} 

		#endregion // IsEmptyElement

		#region Name

		/// <summary>
		/// The reader every member delegates to; only the Stream and TextReader constructors assign
		/// it.
		/// </summary>
		private XmlReader _reader;

		/// <summary>
		/// Gets the Name.
		///</summary>
		internal string Name
		{
			get { return this._reader.Name; }
		} 

		#endregion // Name

		#region .ctor

		/// <summary>
		/// .ctor.
		///</summary>
		/// <param name="fileName"></param>
		internal XmlTextReader(string fileName)
		{
			// Throws before _reader is assigned, so callers must open the file themselves and pass
			// a stream or text reader.
			throw new System.Exception("Silverlight incompatible");
		}

		/// <summary>
		/// .ctor.
		///</summary>
		/// <param name="stream"></param>
		internal XmlTextReader(Stream stream)
		{
			// XmlReader.Create with default settings; the input is consumed only as Read advances.
			this._reader = XmlReader.Create(stream);
		}

		/// <summary>
		/// .ctor.
		///</summary>
		/// <param name="reader"></param>
		internal XmlTextReader(TextReader reader)
		{
			this._reader = XmlReader.Create(reader);
		} 
		#endregion // .ctor

		internal void Close()
		{
			this._reader.Close();
		}

		internal int AttributeCount
		{
			get { return this._reader.AttributeCount; }
		}

		internal string BaseURI
		{
			get { return this._reader.BaseURI; }
		}

		internal int Depth
		{
			get { return this._reader.Depth; }
		}

		internal bool EOF
		{
			get { return this._reader.EOF; }
		}

		/// <summary>
		/// Index-based lookup; XmlReader throws ArgumentOutOfRangeException when i is outside 0 to
		/// AttributeCount - 1.
		/// </summary>
		internal string GetAttribute(int i)
		{
			return this._reader.GetAttribute(i);
		}

		internal string GetAttribute(string name, string namespaceURI)
		{
			return this._reader.GetAttribute(name, namespaceURI);
		}

		internal string GetAttribute(string name)
		{
			return this._reader.GetAttribute(name);
		}

		internal string LocalName
		{
			get { return this._reader.LocalName; }
		}

		internal string LookupNamespace(string prefix)
		{
			return this._reader.LookupNamespace(prefix);
		}

		/// <summary>
		/// Returns false and keeps the current position when no such attribute exists;
		/// MoveToElement goes back to the owning element.
		/// </summary>
		internal bool MoveToAttribute(string name, string ns)
		{
			return this._reader.MoveToAttribute(name, ns);
		}

		internal bool MoveToAttribute(string name)
		{
			return this._reader.MoveToAttribute(name);
		}

		internal bool MoveToElement()
		{
			return this._reader.MoveToElement();
		}

		internal bool MoveToFirstAttribute()
		{
			return this._reader.MoveToFirstAttribute();
		}

		internal bool MoveToNextAttribute()
		{
			return this._reader.MoveToNextAttribute();
		}

		internal XmlNameTable NameTable
		{
			get { return this._reader.NameTable; }
		}

		internal string NamespaceURI
		{
			get { return this._reader.NamespaceURI; }
		}

		internal XmlNodeType NodeType
		{
			get { return this._reader.NodeType; }
		}

		internal string Prefix
		{
			get { return this._reader.Prefix; }
		}

		/// <summary>
		/// Returns false once the input is exhausted, after which EOF is true.
		/// </summary>
		internal bool Read()
		{
			return this._reader.Read();
		}

		/// <summary>
		/// Steps through the current attribute value's text and entity-reference nodes, returning
		/// false when none remain.
		/// </summary>
		internal bool ReadAttributeValue()
		{
			return this._reader.ReadAttributeValue();
		}

		internal System.Xml.ReadState ReadState
		{
			get { return this._reader.ReadState; }
		}

		internal void ResolveEntity()
		{
			this._reader.ResolveEntity();
		}

		internal string Value
		{
			get { return this._reader.Value; }
		}
	}
}
