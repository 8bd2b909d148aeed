/*
 * Marks a property with a display caption, set once through the constructor and readable
 * afterwards.
 */
using System;

namespace Infragistics.Models.PropertyEditor.PropertyAttributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class CaptionAttribute : System.Attribute
    {
        public CaptionAttribute(string caption)
        {
            Caption = caption;
        }

        public string Caption { get; private set; }
    }
}
