using System;

namespace JetBrains.Annotations {
    /// <summary>
    /// Indicates that the value of the marked element could be <c>null</c> sometimes,
    /// so checking it for <c>null</c> becomes necessary.
    /// </summary>
    /// <example>
    /// <code>
    /// [CanBeNull] object Test() { return null; }
    /// 
    /// void UseTest() {
    ///   var p = Test();
    ///   var s = p.ToString(); // Warning: Possible 'System.NullReferenceException'
    /// }
    /// </code>
    /// </example>
    [AttributeUsage(
    AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field,
    AllowMultiple = false,
    Inherited = true)]
    sealed class CanBeNullAttribute : Attribute {
        /// <summary>
        /// Marker only; analysis warns when a marked value is used without a null check.
        /// </summary>
        public CanBeNullAttribute() {
        }
    }
}
