namespace Infragistics
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using Infragistics.Controls.Editors;

    /// <summary>
    /// Internal class used to store information about the matching masks.
    /// </summary>
    internal class ParseResult
    {
        /// <summary>
        /// A new result is invalid until something sets IsValid.
        /// </summary>
        public ParseResult()
        {
            IsValid = false;
        }

        public bool IsValid
        { get; set; }
    }
}
