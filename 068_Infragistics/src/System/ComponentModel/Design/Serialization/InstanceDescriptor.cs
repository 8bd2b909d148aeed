/*
 * Keeps the member passed at construction in a read-only field, fixed for the object's lifetime.
 */
using System.Collections;
using System.Reflection;

namespace System.ComponentModel.Design.Serialization
{
    internal class InstanceDescriptor
    {
        private readonly MemberInfo _member;

        public InstanceDescriptor(MemberInfo member, ICollection arguments, bool isComplete)
        {
            _member = member;
        }
    }
}
