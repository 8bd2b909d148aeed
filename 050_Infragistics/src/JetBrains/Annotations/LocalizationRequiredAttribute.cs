using System;

namespace JetBrains.Annotations {
    /// <summary>
    /// Indicates whether the marked element should be localized.
    /// </summary>
    /// <example>
    /// [LocalizationRequiredAttribute(true)]
    /// class Foo {
    ///   string str = "my string"; // Warning: Localizable string
    /// }
    ///
    /// [LocalizationRequiredAttribute(false)]
    /// class Foo {
    ///   string str = "my string"; // No warning
    /// }
    /// </example>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    sealed class LocalizationRequiredAttribute : Attribute {
        /// <summary>
        /// Required marks whether strings in the marked element are expected to be localized.
        /// </summary>
        public LocalizationRequiredAttribute(bool required) {
            this.Required = required;
        }

        [UsedImplicitly]
        public bool Required { get; set; }

        /// <summary>
        /// Two attributes are equal when their Required values match.
        /// </summary>
        public override bool Equals(object obj) {
            var attribute = obj as LocalizationRequiredAttribute;
            return attribute != null && attribute.Required == this.Required;
        }
        /// <summary>
        /// Does not include Required, so equal attributes may return different hash codes.
        /// </summary>
        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
