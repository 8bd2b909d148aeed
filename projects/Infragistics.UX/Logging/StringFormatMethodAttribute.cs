using System;

namespace Infragistics.UX.Logging
{
    /// <summary>
    /// Tells analysis tools which parameter is a composite format string so placeholders are
    /// checked against the arguments.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class StringFormatMethodAttribute
        : Attribute
    {
        /// <param name="formatParameterName">
        /// Specifies which parameter of an annotated method should be treated as format-string
        /// </param>
        public StringFormatMethodAttribute(String formatParameterName)
        {
            // Must match a parameter name of the marked method, for example "message" on the
            // logging methods.
            FormatParameterName = formatParameterName;
        }

        [UsedImplicitly]
        public String FormatParameterName { get; private set; }
    }
}
