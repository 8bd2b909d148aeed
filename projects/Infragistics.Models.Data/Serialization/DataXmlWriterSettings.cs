using System;
using System.Linq;

namespace Infragistics.Models.Data.Serialization
{
    /// <exclude/>
    public class DataXmlWriterSettings
    {
        /// <summary>
        /// The writer settings have their own factory, set separately from the reader one.
        /// </summary>
        public static Func<IDataBindingsSerializer> DefaultBindingsSerializerFactory { get; set; }

        public DataXmlWriterSettings() : this(false, DataXmlFormat.ModelsXml) { }
        /// <summary>
        /// Ids are included by default; pass includeId false to omit the id attribute.
        /// </summary>
        public DataXmlWriterSettings(bool indented, DataXmlFormat format) : this(indented, format, true) {}
        public DataXmlWriterSettings(bool indented, DataXmlFormat format, bool includeId)
        {
            Indented = indented;
            Format = format;
            IncludeId = includeId;
            
            // Evaluated per instance, so a null factory leaves BindingsSerializer null.
            BindingsSerializer = DefaultBindingsSerializerFactory != null ? DefaultBindingsSerializerFactory() : null;
        }

        public IDataCustomWriter CustomWriter { get; set; }
        public DataDocument[] ExternalDocuments { get; set; }
        public DataXmlFormat Format { get; set; }
        /// <summary>
        /// GenerateId is not set by any constructor and starts false.
        /// </summary>
        public bool GenerateId { get; set; }
        public bool Indented { get; set; }
        public IDataBindingsSerializer BindingsSerializer { get; set; }

        /// <summary>
        /// Gets or sets external reference listener, which, if not null, provides means for writing to be terminated
        /// when a reference to an object, directly or indirectly changed during writing is encountered. 
        /// When this event is triggered, the DataXmlWriter is terminated via an exception.
        /// This is intended to be used to avoid writing the object in its intermediate state when it may still have
        /// pending changes - useful when data model is updated in some background task.
        /// </summary>
        public IDataReferenceListener ReferenceListener { get; set; }
        /// <summary>
        /// Optional predicate determining if a DataObject should be written as a Reference ({DataReference ...} markup) instead of 
        /// writing out the full data object definition. Can be used, for instance, to limit data that gets pushed to the client
        /// in a ToJSON call to a minimum by defining as Refence all objects that do not need to be expanded because the client already has
        /// their full definition (aka when data is paged, only objects of the first 20 rows may be written and all subsequent ones defined as reference)
        /// </summary>
       public Func<DataObject, bool> WriteAsReference { get; set; }

       /// <summary>
       /// Gets or sets whether the //Data/@id attribute should be written (deault true).
       /// </summary>
       public bool IncludeId { get; set; }


       /// <summary>
       /// Makes the writer skip standard predefined properties of DataObject if they have been changed from Default so 
       /// that only properties explicitly set by user are serialized
       /// </summary>
       public bool HonorContentProperties { get; set; }

    }
}
