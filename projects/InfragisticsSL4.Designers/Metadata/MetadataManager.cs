using System;
using System.Collections.Generic;
using Infragistics.Designers.Services;

namespace Infragistics.Designers.Metadata
{
    /// <summary>
    /// Builds the metadata instances of a design surface from the metadata store that the designer
    /// registers. The metadata of a type holds the attributes registered for its base types first,
    /// then its own, so a provider registered for a base type also serves the derived types.
    /// </summary>
    public class MetadataManager
    {
        private readonly IContainerServices _containerServices;
        private readonly IMetadataStore _metadataStore;
        private readonly Dictionary<Type, TypeMetadataInstance> _typeMetadata = new Dictionary<Type, TypeMetadataInstance>();
        private GeneralMetadataInstance _generalMetadata;

        public MetadataManager(IContainerServices containerServices, IMetadataStore metadataStore)
        {
            _containerServices = containerServices;
            _metadataStore = metadataStore;
        }

        /// <summary>
        /// Occurs when the metadata has been changed.
        /// </summary>
        public event EventHandler MetadataChanged;

        public GeneralMetadataInstance GeneralMetadata
        {
            get
            {
                return _generalMetadata ?? (_generalMetadata = new GeneralMetadataInstance(
                    _metadataStore != null ? _metadataStore.MetadataStore.GetGeneralMeradata() : new DesignerAttribute[0],
                    _containerServices));
            }
        }

        public TypeMetadataInstance GetTypeMetadata<T>()
        {
            return GetTypeMetadata(typeof(T));
        }

        public TypeMetadataInstance GetTypeMetadata(Type type)
        {
            TypeMetadataInstance instance;
            if (!_typeMetadata.TryGetValue(type, out instance))
            {
                var attributes = new List<DesignerAttribute>();
                if (_metadataStore != null)
                {
                    var types = new Stack<Type>();
                    for (var t = type; t != null; t = t.BaseType)
                        types.Push(t);
                    while (types.Count > 0)
                        attributes.AddRange(_metadataStore.MetadataStore.GetMetadataForType(types.Pop()));
                }

                instance = new TypeMetadataInstance(attributes, _containerServices);
                _typeMetadata.Add(type, instance);
            }

            return instance;
        }
    }
}

