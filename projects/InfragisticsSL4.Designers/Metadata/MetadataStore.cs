/*
 * Collects designer attributes registered at run time, keyed by type and, within a type, by member
 * name, plus a flat list of attributes for the whole designer. AddTypeMetadata and
 * AddMemberMetadata create a TypeMetadata entry for a type on first use and append to it
 * afterwards. Lookups for a type or member with no entry return an empty array rather than null.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Designers.Metadata
{
    /// <summary>
    /// Used for retrieving any metadata applied specifically for a given instance of the designer.
    /// This is required so metadata in managed addins is bound to the domain of the addin and not the domain of our designer libraries.
    /// </summary>
    public class MetadataStore
    {
        private readonly Dictionary<Type, TypeMetadata> _metadataByTypes;
        private readonly List<DesignerAttribute> _genericAttributes;

        public MetadataStore()
        {
            _metadataByTypes = new Dictionary<Type, TypeMetadata>();
            _genericAttributes = new List<DesignerAttribute>(); 
        }

        public void AddTypeMetadata(Type type, params DesignerAttribute[] attributes)
        {
            GetTypeMetadata(type).AddCustomAttributes(attributes);
        }

        public void AddMemberMetadata(Type ownerType, string memberName, params DesignerAttribute[] attributes)
        {  
            GetTypeMetadata(ownerType).AddCustomAttributes(memberName, attributes);
        }

        public void AddGenericMetadata(DesignerAttribute metadataItem)
        {
            _genericAttributes.Add(metadataItem);
            
        }

        public IList<DesignerAttribute> GetMetadataForType(Type type)
        {   
            TypeMetadata typeMetadata;
            if (_metadataByTypes.TryGetValue(type, out typeMetadata))
            {
                // The stored list itself is returned, so attributes added later for this type also
                // appear in a list obtained earlier.
                return typeMetadata.GetTypeMetadata();
            }

            // Unknown types get a new zero-length array, which is fixed-size, so calling Add on
            // the returned list throws NotSupportedException.
            return new DesignerAttribute[0];
        }

        public IList<DesignerAttribute> GetMetadataForMember(Type type, string member)
        {
            TypeMetadata typeMetadata;
            if (_metadataByTypes.TryGetValue(type, out typeMetadata))
            {
                return typeMetadata.GetMemberMetadata(member);
            }

            return new DesignerAttribute[0];
        }

        internal IEnumerable<DesignerAttribute> GetGeneralMeradata()
        {
            return _genericAttributes;
        }

        /// <summary>
        /// Creates and stores an empty entry the first time a type is seen, so repeated Add calls
        /// for one type accumulate in the same TypeMetadata.
        /// </summary>
        private TypeMetadata GetTypeMetadata(Type type)
        {
            if (_metadataByTypes.ContainsKey(type))
            {
                return _metadataByTypes[type];
            }
            TypeMetadata typeMetadata = new TypeMetadata();
            _metadataByTypes.Add(type, typeMetadata);
            return typeMetadata;
        }
    }
}
