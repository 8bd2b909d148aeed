using System;

namespace JetBrains.Annotations {
    /// <summary>
    /// Indicates that the value of the marked element could never be <c>null</c>.
    /// </summary>
    /// <example>
    /// <code>
    /// [NotNull] object Foo() {
    ///   return null; // Warning: Possible 'null' assignment
    /// }
    /// </code>
    /// </example>
    [AttributeUsage(
    AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field,
    AllowMultiple = false,
    Inherited = true)]
    sealed class NotNullAttribute : Attribute {
        /// <summary>
        /// Marker only; analysis warns when null may be assigned to or returned from the marked
        /// element.
        /// </summary>
        public NotNullAttribute() {
        }
    }
}
