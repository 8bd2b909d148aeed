/*
 * Marks a property as enabled or disabled, either with a fixed value or with a delegate over a
 * sequence of objects. Each constructor sets only its own property and leaves the other null.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Models.PropertyEditor.PropertyAttributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IsEnabledAttribute : Attribute
    {
        public IsEnabledAttribute(Boolean isEnabled)
        {
            IsEnabled = isEnabled;
        }

        public IsEnabledAttribute(Func<IEnumerable<object>, Boolean> isEnabledFunc)
        {
            IsEnabledFunc = isEnabledFunc;
        }

        public Boolean? IsEnabled
        {
            get;
            private set;
        }

        public Func<IEnumerable<object>, Boolean> IsEnabledFunc
        {
            get;
            private set;
        }
    }
}
