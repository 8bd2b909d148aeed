namespace Infragistics.Reports
{
    using System;

    /// <summary>
    /// Names the property that holds the format string of the marked property's bound values.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class FormatPropertyAttribute : Attribute
    {
        public FormatPropertyAttribute(string formatPropertyName)
        {
            this.FormatPropertyName = formatPropertyName;
        }

        public string FormatPropertyName { get; private set; }
    }
}
