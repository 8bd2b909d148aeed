namespace Infragistics.Controls.Reports
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// The category under which a designer lists a member of the viewer, given by the key of its text.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class LocalizedCategoryAttribute : CategoryAttribute
    {
        public LocalizedCategoryAttribute(string key)
            : base(key)
        {
        }
    }
}
