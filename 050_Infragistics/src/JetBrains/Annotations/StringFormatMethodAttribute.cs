using System;

namespace JetBrains.Annotations {
    /// <summary>
    /// Indicates that the marked method builds a string from a format pattern and optional arguments.
    /// The name of the parameter holding the format string is given in the constructor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    sealed class StringFormatMethodAttribute : Attribute {
        /// <summary>
        /// Must name the parameter that holds the format string, so analysis can check placeholders
        /// against the arguments.
        /// </summary>
        public StringFormatMethodAttribute(string formatParameterName) {
            this.FormatParameterName = formatParameterName;
        }

        /// <summary>
        /// The name is matched against the parameter names of the marked method.
        /// </summary>
        [UsedImplicitly]
        public string FormatParameterName { get; private set; }
    }
}
