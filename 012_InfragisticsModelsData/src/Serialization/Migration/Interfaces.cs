using System;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.CodeDom.Compiler;

namespace Infragistics.Models.Data.Serialization.Migration
{
	/// <summary>
	/// An interface used to return dependencies during the migration step.
	/// </summary>
	public interface IDataDocumentProvider
	{
		/// <summary>
		/// Returns a dependent document for the given id and version as a stream.
		/// </summary>
		Stream GetDocument(Guid id, string version);
	}

	/// <summary>
	/// Performs migration on an XDocument instance.
	/// </summary>
	public interface IDataXmlDomMigrator : IDataXmlMigrator
	{
		XDocument Migrate(XDocument source, IDataDocumentProvider provider);
	}


	/// <summary>
	/// An interface that implements the base functionality for an XML migration class.
	/// </summary>
	public interface IDataXmlMigrator
	{
		/// <summary>
		/// A migrator is selected by TypeName and SourceVersion and produces TargetVersion. The
		/// versions here are plain strings, not parsed values.
		/// </summary>
		string TypeName { get; }
		string SourceVersion { get; }
		string TargetVersion { get; }
	}

	/// <summary>
	/// Supports migration from one XmlReader instance to another.
	/// </summary>
	public interface IDataXmlReaderMigrator : IDataXmlMigrator
	{
		XmlReader Migrate(XmlReader source, IDataDocumentProvider provider);
	}


}
