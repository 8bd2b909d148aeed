namespace Infragistics.Controls.Reports
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// The description that a designer shows for a member of the viewer, given by the key of its text.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        public LocalizedDescriptionAttribute(string key)
            : base(key)
        {
        }
    }
}
