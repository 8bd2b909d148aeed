namespace Infragistics.Models.Data.Serialization.Migration
{
    #region Using

    using System;
    using System.IO;
    using System.Xml;
    using System.Xml.Linq;

    #endregion // Using

    /// <summary>
    /// Represents a static API based on <see cref="DataMigrationManager.Default"/> for migrating serialized documents to later versions.
    /// </summary>
    /// <remarks>
    /// For more information about migrating documents see the remarks of <see cref="DataMigrationManager"/> class.
    /// </remarks>
    public static class DataMigration
    {
        #region Member Variables

        /// <summary>
        /// One manager for the whole process. DataXmlMigrator uses the same instance, so everything
        /// registered here affects it too.
        /// </summary>
        private static readonly DataMigrationManager _Manager = new DataMigrationManager();

        #endregion // Member Variables

        #region Methods

        /// <summary>
        /// Gets the default migration manager object.
        /// </summary>
        /// <value>The default migration manager.</value>
        public static DataMigrationManager DefaultManager
        {
            get { return _Manager; }
        }

        /// <summary>
        /// Registers a migration reader to be used on the default migration manager.
        /// </summary>
        /// <param name="migrator"><see cref="IDataXmlDomMigrator"/> implemented object.</param>
        /// <seealso cref="DataMigrationManager.Register(IDataXmlDomMigrator)"/>
        public static void Register(IDataXmlDomMigrator migrator)
        {
            // Each Register overload only forwards to the default manager, which decides how
            // registrations combine.
            _Manager.Register(migrator);
        }

        /// <summary>
        /// Registers a migration reader to be used on the default migration manager.
        /// </summary>
        /// <param name="migrator"><see cref="IDataXmlReaderMigrator"/> implemented object.</param>
        /// <seealso cref="DataMigrationManager.Register(IDataXmlReaderMigrator)"/>
        public static void Register(IDataXmlReaderMigrator migrator)
        {
            _Manager.Register(migrator);
        }

        /// <summary>
        /// Registers a migration method on the default migration manager for a specific type and version range.
        /// </summary>
        /// <param name="typeName">Name of the serialized object type to be migrated.</param>
        /// <param name="fromVersion">The minimum version that can be migrated by the specified method. Must not be <see langword="null"/>.</param>
        /// <param name="toVersion">The maximum version that can be migrated by the specified method. Must not be <see langword="null"/>.</param>
        /// <param name="migrator">A delegate method that does each step of the migration
        /// from the specified version to the next version declared by the model.</param>
        /// <seealso cref="DataMigrationManager.Register(string,string,string,Action&lt;XDocument, DataMigrationServices&gt;)"/>
        public static void Register(string typeName, string fromVersion, string toVersion, Action<XDocument, DataMigrationServices> migrator)
        {
            // The delegate performs one step toward the next version declared by the model.
            // fromVersion and toVersion bound the versions it accepts.
            _Manager.Register(typeName, fromVersion, toVersion, migrator);
        }

        /// <summary>
        /// Migrates the stream containing a serialized document to a version supported by the default document migration manager.
        /// </summary>
        /// <param name="reader">The <see cref="XmlReader"/> containing the serialized document.</param>
        /// <param name="provider">An <see cref="IDataDocumentProvider"/> capable of retrieving a document by name.</param>
        /// <param name="typeName">The name of the type in the serialized content to be migrated.</param>
        /// <param name="fromVersion">The version of the content in the stream pointed to by <paramref name="reader"/>.</param>
        /// <param name="toVersion">The version number to migrate the document to.</param>
        /// <returns>An <see cref="XmlReader"/> which returns migrated XML content.</returns>
        /// <seealso cref="DataMigrationManager.Migrate(XmlReader,IDataDocumentProvider,string,string,string)"/>
        public static XmlReader Migrate(XmlReader reader, IDataDocumentProvider provider, string typeName, string fromVersion, string toVersion)
        {
            // DataXmlMigrator treats a null result as "copy the original document".
            return _Manager.Migrate(reader, provider, typeName, fromVersion, toVersion);
        }

        /// <summary>
        /// Migrates the stream containing a serialized document to a version supported by the default document migration manager.
        /// </summary>
        /// <param name="source">The <see cref="Stream"/> containing the serialized document.</param>
        /// <param name="provider">An <see cref="IDataDocumentProvider"/> capable of retrieving a document by name.</param>
        /// <param name="typeName">The name of the type in the serialized content to be migrated.</param>
        /// <param name="fromVersion">The version of the content in the stream pointed to by <paramref name="source"/>.</param>
        /// <param name="toVersion">The version number to migrate the document to.</param>
        /// <returns>An <see cref="XmlReader"/> which returns migrated XML content.</returns>
        /// <seealso cref="DataMigrationManager.Migrate(Stream,IDataDocumentProvider,string,string,string)"/>
        public static XmlReader Migrate(Stream source, IDataDocumentProvider provider, string typeName, string fromVersion, string toVersion)
        {
            // Neither the stream nor the reader created over it is disposed here, so the caller
            // stays responsible for closing the stream.
            return Migrate(XmlReader.Create(source), provider, typeName, fromVersion, toVersion);
        }

        #endregion // Methods
    }
}
