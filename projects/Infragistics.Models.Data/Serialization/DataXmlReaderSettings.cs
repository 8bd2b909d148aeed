using System;
using System.Linq;
using Infragistics.Models.Data.Serialization.Migration;

namespace Infragistics.Models.Data.Serialization
{
    /// <exclude/>
    public class DataXmlReaderSettings
    {
        /// <summary>
        /// When set, every new settings object gets its own serializer from this factory; otherwise
        /// BindingsSerializer starts null.
        /// </summary>
        public static Func<IDataBindingsSerializer> DefaultBindingsSerializerFactory { get; set; }

        public DataXmlReaderSettings() : this(DataXmlFormat.ModelsXml) { }
        public DataXmlReaderSettings(DataXmlFormat defaultFormat)
        {
            DefaultFormat = defaultFormat;
            // The factory is read at construction time, so changing it later does not affect
            // existing settings.
            BindingsSerializer = DefaultBindingsSerializerFactory != null ? DefaultBindingsSerializerFactory() : null;
        }

        public IDataCustomReader CustomReader { get; set; }
        public DataDocument[] ExternalDocuments { get; set; }
        public DataXmlFormat DefaultFormat { get; set; }
        public IDataReferenceCollector ReferenceCollector { get; set; }
        public IDataBindingsSerializer BindingsSerializer { get; set; }
        /// <summary>
        /// Gets or sets DocumentProvider that stores version information to support differential data
        /// persistence(hard to say version as a database table, but more like a git of file changes.
        /// </summary>
        public IDataDocumentProvider DocumentProvider { get; set; }
        /// <summary>
        /// Gets or Sets manager of migration/compatiblity scripts.
        /// </summary>
        public DataMigrationManager MigrationManager { get; set; }
        /// <summary>
        /// When false only data sets with version number higher than the one in storage will incur check any needed migrations.
        ///  Only set to true for development purposes, please!
        /// </summary>
        public bool ForceMigrationCheck { get; set; }

        public DataXmlIgnore[] IgnoreUnexisting { get; set; }

        /// <summary>
        /// Only IgnoreUnexisting gets a new array; ExternalDocuments and all other references are
        /// shared with the original.
        /// </summary>
        public DataXmlReaderSettings Clone()
        {
            // The parameterless constructor runs first, so the factory is called and its
            // serializer is then replaced by the copied one.
            return new DataXmlReaderSettings
            {
                CustomReader = CustomReader,
                ExternalDocuments = ExternalDocuments,
                DefaultFormat = DefaultFormat,
                ReferenceCollector = ReferenceCollector,
                BindingsSerializer = BindingsSerializer,
                MigrationManager = MigrationManager,
                DocumentProvider = DocumentProvider,
                ForceMigrationCheck = ForceMigrationCheck,
                IgnoreUnexisting = IgnoreUnexisting != null ? IgnoreUnexisting.ToArray() : null
            };
        }

        /// <summary>
        /// With no ignore list nothing matches, so every unexisting item is treated as not ignored.
        /// </summary>
        internal bool MatchIgnoreUnexisting(DataXmlIgnoreKind kind, string @namespace, string type, string name)
        {
            return IgnoreUnexisting != null && IgnoreUnexisting.Any(i => i.Match(kind, @namespace, type, name));
        }
    }
}
