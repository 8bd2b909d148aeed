using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
namespace Infragistics.Models.Data.Serialization.Migration
{
	/// <summary>
	/// Provides a way to migrate a serialized complex model object from one version to another non-destructively by registering migrators that make the necessary changes.
	/// </summary>
	/// <remarks>
	/// <para><b>Note</b> that all the side-effects are induced by migrators registered in the context of this class. E.g. if you register a <see cref="IDataXmlDomMigrator"/> using a  method in this class, migrating a model DOM will cause all the side-effects that might be caused by the <see cref="DataXmlLoadSettings"/>.OnRead event of any model being loaded. You need to register an <see cref="IDataXmlReaderMigrator"/> if you need an <see cref="XmlReader"/>-based migrator that has no side-effect.</para>
	/// </remarks>
	public class DataMigrationManager
	{
		#region Constants
		/// <summary>
		/// Defines the special argument value used by <see cref="Migrate(System.Xml.XmlReader, IDataDocumentProvider, string, string, string)"/> to indicate that a DOM or <b>XmlReader</b> should be migrated to the most recent version.
		/// </summary>
		/// <example>
		/// This example shows how to migrate a document to the latest version:
		/// <code>
		/// // This example takes the address of a serialized instance of IsoCube from version '13.1' and migrates it to the most recent version (say '13.3') and then deserializes it.
		/// XmlReader xmlReader = XmlReader.Create(@"C:\cube.xml");
		/// XmlReader migratedReader = DataMigration.Migrate(xmlReader, new FileSystemProvider(@"C:\"), typeof(IsoCube).FullName, "13.1", DataMigrationManager.LastVersion);
		///
		/// IsoCube cube;
		/// var loadSettings = new DataXmlLoadSettings();
		/// loadSettings.Context = new DataContext(migratedReader, DataMigrationManager.LastVersion);
		///
		/// DataObject.Load(xmlReader, loadSettings, out cube);
		/// </code>
		/// </example>
		public const string LastVersion = "";
		/// <summary>
		/// Indicates a migrator that should applied to any type.
		/// </summary>
		/// <remarks>
		/// <para>Only one of such <see cref="IDataXmlMigrator"/> is allowed by <see cref="DataMigrationManager"/> at any time. Most clients are <b>not</b> expected to register nor use <b>any</b> type.</para>
		/// </remarks>
		public const string AnyType = "";
		#endregion

		#region Types
		/// <summary>
		/// Keyed by model type name. The AnyType ("") entry serves as the fallback for unregistered
		/// types.
		/// </summary>
		private readonly IDictionary<string, RegistryEntry> _mappers = new Dictionary<string, RegistryEntry>();

		/// <summary>
		/// A struct holding a reference-type dictionary, so copies returned by TryGetValue share it
		/// and Add on a copy updates the registered entry.
		/// </summary>
		private struct RegistryEntry
		{
			private readonly Dictionary<string, IDataXmlMigrator> _migrators;
			public RegistryEntry(IDataXmlMigrator migrator)
			{
				_migrators = new Dictionary<string, IDataXmlMigrator>();
				Add(migrator);
			}
			public void Add(IDataXmlMigrator migrator)
			{
				// Indexer assignment: a second migrator with the same source version replaces the
				// first.
				_migrators[migrator.SourceVersion] = migrator;
			}
			public bool TryGet(string sourceVersion, out IDataXmlMigrator migrator)
			{
				return _migrators.TryGetValue(sourceVersion, out migrator);
			}
		}
		private class DataXmlDomMigratorByDelegate : DataXmlDomMigrator
		{
			private readonly Action<XDocument, DataMigrationServices> _migrator;

			public DataXmlDomMigratorByDelegate(string typeName, string sourceVersion, string targetVersion, Action<XDocument, DataMigrationServices> migrator)
				: base(typeName, sourceVersion, targetVersion)
			{
				_migrator = migrator;
			}

			public override XDocument Migrate(XDocument source, IDataDocumentProvider provider)
			{
				// Maps a key derived from each xmlns value to its namespace, for lookup by the
				// delegate through DataMigrationServices.
				var namespaces = new Dictionary<string, XNamespace>();
				XNamespace defaultNamespace = null;

				foreach (var attribute in source.Root.Attributes().Where(a => a.IsNamespaceDeclaration))
				{
					var localNamespaceName = attribute.Name.Namespace;
					var xamlNamespace = XNamespace.Get(attribute.Value);

					// Of two declarations that produce the same key, the later one is kept.
					var namespaceKey = GetNamespaceKey(attribute);
					namespaces[namespaceKey] = xamlNamespace;

					// A default xmlns="…" declaration has no namespace on its own name; that is
					// how it is recognised.
					if (localNamespaceName == XNamespace.None)
						defaultNamespace = xamlNamespace;
				}

				this._migrator(source, new DataMigrationServices(provider, namespaces, defaultNamespace));

				// The delegate edits the document in place, so the same instance is returned.
				return source;
			}

			private static string GetNamespaceKey(XAttribute attribute)
			{
				string result;
				var parsedAttribute = attribute.Value;
				var dotNetNamespaceEnd = parsedAttribute.LastIndexOf(";assembly=", StringComparison.Ordinal);
				if (dotNetNamespaceEnd == -1)
					dotNetNamespaceEnd = parsedAttribute.Length;

				var parsedPortion = parsedAttribute.IndexOf(':');
				if (parsedPortion != -1)
				{
					result = parsedAttribute.Substring(parsedPortion + 1, dotNetNamespaceEnd - parsedPortion - 1);
				}
				else
				{
					result = parsedAttribute.Substring(0, dotNetNamespaceEnd);
				}
				return result;
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Creates an <see cref="XmlReader"/> from a serialized object from any available version identified by <paramref name="fromVersion"/> to a specified destination version.
		/// </summary>
		/// <param name="reader">Serialized document from any version.</param>
		/// <param name="provider">The provider of related documents.</param>
		/// <param name="typeName">Model type full name.</param>
		/// <param name="fromVersion">Source version.</param>
		/// <returns>An <see cref="XmlReader"/> to the serialized form of the same object as specified in <paramref name="reader"/> but for the latest available version.</returns>
		public XmlReader Migrate(XmlReader reader, IDataDocumentProvider provider, string typeName, string fromVersion)
		{
			return Migrate(reader, provider, typeName, fromVersion, LastVersion);
		}

		/// <summary>
		/// Creates an <see cref="XmlReader"/> from a serialized document from any version identified by <paramref name="fromVersion"/> to a specified destination version.
		/// </summary>
		/// <param name="reader">Serialized document from any version.</param>
		/// <param name="provider">The provider of related documents.</param>
		/// <param name="typeName">Model type full name whose properties match those of in <paramref name="reader"/>.</param>
		/// <param name="fromVersion">Source version.</param>
		/// <param name="toVersion">Target version.</param>
		/// <returns>An <see cref="XmlReader"/> to the serialized form of the same object as specified in <paramref name="reader"/> but for a version specified by <paramref name="toVersion"/>.</returns>
		public XmlReader Migrate(XmlReader reader, IDataDocumentProvider provider, string typeName, string fromVersion, string toVersion)
		{
			DataContract.NotNull(reader, "reader");
			DataContract.NotNull(typeName, "typeName");
			DataContract.NotNull(fromVersion, "fromVersion");

			var mappers = this._mappers;

			RegistryEntry entry;
			// Type-specific migrators are tried first, then the AnyType entry. With neither
			// present, migration fails even when fromVersion already equals toVersion.
			if (!mappers.TryGetValue(typeName, out entry))
			{
				// Try a migrator that is not type-specific
				if (!mappers.TryGetValue(AnyType, out entry))
					throw new MigrationException(MigrationError.NoAvailableMigrationPath, SR.NoAvailableMigrationPathFromTo(fromVersion, toVersion, fromVersion));
			}

			#region Migration pipeline
			var currentVersion = fromVersion;
			XmlReader result = reader;
			XDocument currentDocument = null;
			// Walks a chain in which each step's TargetVersion becomes the next lookup key, e.g.
			// 13.1 → 13.2 → 13.3. When the target is LastVersion, the walk stops at the first
			// version with no migrator.
			while (currentVersion != toVersion)
			{
				IDataXmlMigrator migrator;
				if (!entry.TryGet(currentVersion, out migrator))
				{
					if (toVersion == LastVersion)
						break; // we are done migrating

					// we haven't been able to migrate the way
					throw new MigrationException(MigrationError.NoAvailableMigrationPath, SR.NoAvailableMigrationPathFromTo(currentVersion, toVersion, fromVersion));
				}

				var domMigrator = migrator as IDataXmlDomMigrator;
				if (domMigrator != null)
				{
					// Need an XDocument
					if (currentDocument == null)
					{
						// Kept in document form across consecutive DOM migrators, so the XML is
						// parsed once. Conversion happens only when the migrator kind changes.
						currentDocument = XDocument.Load(result);
						result = null; // from here the current result is no longer valid
					}

					currentDocument = domMigrator.Migrate(currentDocument, provider);
				}
				else
				{
					// Any migrator that is not a DOM migrator is treated as a reader migrator.
					var readerMigrator = migrator as IDataXmlReaderMigrator;

					// Need an XmlReader
					if (result == null)
					{
						result = currentDocument.CreateReader();
						currentDocument = null; // from here the current document is no longer valid
					}

					result = readerMigrator.Migrate(result, provider);
				}

				currentVersion = migrator.TargetVersion;
			}
			#endregion

			// Exactly one of result and currentDocument is non-null here. With zero steps, the
			// original reader is returned as given.
			return result ?? currentDocument.CreateReader();
		}

		/// <summary>
		/// Adds a migrator to a registry of the <see cref="DataMigrationManager"/>.
		/// </summary>
		/// <param name="mapper">The migrator instance.</param>
		/// <remarks>
		/// <para>If you need a strongly-typed migrator, implement <see cref="DataXmlDomMigrator&lt;TDataObject&gt;">DataXmlDomMigrator&lt;TDataObject&gt;</see> instead.</para>
		/// <para>If you need to use an <see cref="XmlReader"/> to perform the migration, consider implementing <see cref="IDataXmlReaderMigrator"/> instead.</para>
		/// </remarks>
		public void Register(IDataXmlReaderMigrator mapper)
		{
			Register((IDataXmlMigrator)mapper);
		}
		/// <summary>
		/// Adds a migrator to a registry of the <see cref="DataMigrationManager"/>.
		/// </summary>
		/// <param name="mapper">The migrator instance.</param>
		/// <remarks>
		/// <para>If you need to make modifications to the model XML -e.g. change all triple BoundDataCollection to parallel collections of another type for performance reasons- this is likely the interface you need to implement.</para>
		/// </remarks>
		/// <example>
		/// This example shows how to register a version 13.1 to 13.2 migration for a IsoCube:
		/// <code>
		/// DataMigration.Register(new MyMigratorFor_13_1_To_13_2("Infragistics.Data.Cubes.IsoCube"));
		/// </code>
		/// </example>
		public void Register(IDataXmlDomMigrator mapper)
		{
			Register((IDataXmlMigrator)mapper);
		}

		/// <summary>
		/// Registers an auto-generated instance of <see cref="DataXmlDomMigrator"/> in this <see cref="DataMigrationManager"/> as configured by the arguments.
		/// </summary>
		/// <param name="typeName">The type name as generated by the model compiler. E.g. <c>Infragistics.Data.Cubes.IsoCube</c>.</param>
		/// <param name="fromVersion">The source version.</param>
		/// <param name="toVersion">The target version.</param>
		/// <param name="migrator">A delegate that can migrate a serialized XML document from version <paramref name="fromVersion"/> to version <paramref name="toVersion"/>.</param>
		/// <remarks>
		/// <para>This is a pseudo-code version to be used by a build tool. It actually registers an auto-generated instance of <see cref="DataXmlDomMigrator"/> and keeps track of suffixes in a namespace to prevent version collision as well as set-up the correct target version to be provided by the generated DOM migrator.</para>
		/// </remarks>
		public void Register(string typeName, string fromVersion, string toVersion, Action<XDocument, DataMigrationServices> migrator)
		{
			Register(new DataXmlDomMigratorByDelegate(typeName, fromVersion, toVersion, migrator));
		}

		private void Register(IDataXmlMigrator mapper)
		{
			var mappers = this._mappers;
			RegistryEntry entry;
			// The first registration for a type creates its entry; later ones are added into the
			// shared dictionary of that entry.
			if (!mappers.TryGetValue(mapper.TypeName, out entry))
				mappers[mapper.TypeName] = new RegistryEntry(mapper);
			else
				entry.Add(mapper);
		}

		#endregion
	}
}
