/*
 * Holds the attributes registered for one type: a list for the type itself and a list per member
 * name, both grown only by appending. MetadataStore keeps one instance per type and forwards its
 * add and lookup calls here.
 */
using System.Collections.Generic;


namespace Infragistics.Designers.Metadata
{
    internal class TypeMetadata
    {
        private readonly List<DesignerAttribute> _customTypeAttributes;
        private readonly Dictionary<string, List<DesignerAttribute>> _customMembersAttributes;

        internal TypeMetadata()
        {
            _customTypeAttributes = new List<DesignerAttribute>();
            _customMembersAttributes = new Dictionary<string, List<DesignerAttribute>>();
        }

        public void AddCustomAttributes(params DesignerAttribute[] attributes)
        {
            _customTypeAttributes.AddRange(attributes);
        }

        public void AddCustomAttributes(string memberName, params DesignerAttribute[] attributes)
        {
            List<DesignerAttribute> memberAttributes;
            // The member's list is created on its first registration; later calls for the same
            // name append to it, keeping any duplicates.
            if(!_customMembersAttributes.TryGetValue(memberName, out memberAttributes))
            {
                memberAttributes = new List<DesignerAttribute>();
                _customMembersAttributes.Add(memberName, memberAttributes);
            }

            memberAttributes.AddRange(attributes);
        }

        internal List<DesignerAttribute> GetTypeMetadata() 
        {
            // Returns the live list, not a copy, so callers see later additions.
            return _customTypeAttributes;
        }

        internal IList<DesignerAttribute> GetMemberMetadata(string memberName)
        {
            List<DesignerAttribute> attributes;
            if (_customMembersAttributes.TryGetValue(memberName, out attributes))
            {
                return attributes;
            }

            // Unknown member names yield a new empty array rather than null.
            return new DesignerAttribute[0];
        }
    }
}
