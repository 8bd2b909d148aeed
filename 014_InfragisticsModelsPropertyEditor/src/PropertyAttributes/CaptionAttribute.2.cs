using System;

namespace Infragistics.Models.PropertyEditor.PropertyAttributes
{
    /// <summary>
    /// Overrides the default caption for a property that is bound to a PropertyEditorPanel.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class CaptionAttribute : Attribute
    {
        /// <summary>
        /// Creates a new instance of CaptionAttribute.
        /// </summary>
        /// <param name="caption">String value to override the default caption</param>
        public CaptionAttribute(string caption)
        {
            // The caption is stored as given; it is fixed once the attribute is built because the
            // setter is private.
            Caption = caption;
        }

        /// <summary>
        /// Gets the caption value.
        /// </summary>
        public string Caption
        {
            get;
            private set;
        }
    }
}
