/*
 * Designer attribute holding one Type, given at construction and read through BaseType; it can be
 * applied to any target, repeated and inherited.
 */
using System;

namespace Infragistics.Designers.Metadata
{
    [AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = true)]
    public sealed class RootParentAttribute : DesignerAttribute
    {
        private readonly Type _baseType;

        public RootParentAttribute(Type baseType)
        {
            _baseType = baseType;
        }
        public Type BaseType
        {
            get { return _baseType; }
        }
    }
}
