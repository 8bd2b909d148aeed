using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
namespace Infragistics.Models.Data.Serialization.Migration
{
	/// <summary>
	/// Provides helper functions to <see cref="DataXmlDomMigrator"/> using this SDK.
	/// </summary>
	/// <remarks>
	/// This type might change or be obsolete in future releases.
	/// </remarks>
	public class DataMigrationServices : IDataDocumentProvider
	{
		private readonly IDataDocumentProvider _provider;
		/// <summary>
		/// Keys are those built by the manager from the root's xmlns values. The indexer throws
		/// KeyNotFoundException for an unknown key.
		/// </summary>
		private readonly Dictionary<string, XNamespace> _namespaces;
		private readonly XNamespace _defaultNamespace;

		/// <summary>
		/// Constructs a new <see cref="DataMigrationServices"/> with the specified data members.
		/// </summary>
		public DataMigrationServices(IDataDocumentProvider provider, Dictionary<string, XNamespace> namespaces, XNamespace defaultNamespace)
		{
			this._provider = provider;
			this._namespaces = namespaces;
			this._defaultNamespace = defaultNamespace;
		}

		/// <summary>
		/// Returns the default namespace in context of the migration.
		/// </summary>
		public XNamespace DefaultNamespace { get { return this._defaultNamespace; } }
		/// <summary>
		/// Returns the namespace specified by a prefix in context of the migration.
		/// </summary>
		public XNamespace this[string namespaceName] { get { return this._namespaces[namespaceName]; } }

		#region IDataDocumentProvider implementation
		/// <summary>
		/// Gets the stream of a specific version of the data document.
		/// </summary>
		/// <param name="id">The data document identifier provided in the properties of any <see cref="DataObject"/> that implements <see cref="IDataDocumentProvider"/>.</param>
		/// <param name="version">The data document version provided in the properties of any <see cref="DataObject"/> that implements <see cref="IDataDocumentProvider"/>.</param>
		public Stream GetDocument(System.Guid id, string version)
		{
			// Pure pass-through, so a migrator can hand this object to anything expecting the
			// original provider.
			return this._provider.GetDocument(id, version);
		}
		#endregion
	}
}
