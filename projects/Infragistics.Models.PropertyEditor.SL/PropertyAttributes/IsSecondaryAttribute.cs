/*
 * Attribute that flags a property as secondary or not; the flag is fixed when the attribute is
 * constructed.
 */
using System;

namespace Infragistics.Models.PropertyEditor.PropertyAttributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IsSecondaryAttribute : Attribute
    {
        public IsSecondaryAttribute(Boolean isSecondary)
        {
            IsSecondary = isSecondary;
        }

        public Boolean IsSecondary
        {
            get;
            private set;
        }
    }
}
