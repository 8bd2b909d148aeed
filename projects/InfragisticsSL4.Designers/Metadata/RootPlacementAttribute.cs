using System;
using System.Windows;

namespace Infragistics.Designers.Metadata
{
    /// <summary>
    /// Placement attribiute for element created as the root item for the designer session.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = true)]
    public sealed class RootPlacementAttribute : DesignerAttribute
    {
        /// <summary>
        /// Several of these may sit on one target since AllowMultiple is true.
        /// </summary>
        private readonly Type _baseType;

        /// <summary>
        /// Stored unchecked; any consumer must handle a null type.
        /// </summary>
        public RootPlacementAttribute(Type baseType)
        {
            _baseType = baseType;
        }
        public Type BaseType
        {
            get { return _baseType; }
        }
    }
}
