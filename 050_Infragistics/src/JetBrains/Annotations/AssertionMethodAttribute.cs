using System;

namespace JetBrains.Annotations {
    /// <summary>
    /// Indicates that the marked method is assertion method, i.e. it halts control flow if one of the conditions is satisfied.
    /// To set the condition, mark one of the parameters with the <see cref="AssertionConditionAttribute"/> attribute.
    /// </summary>
    /// <example>
    /// <code>
    /// [AssertionMethod]
    /// void AssertNotNull([AssertionCondition(AssertionConditionType.IS_NOT_NULL)]object value) {
    /// }
    /// 
    /// void Foo(string str) {
    ///   AssertNotNull(str);
    ///   str.ToString();
    /// }
    /// </code>
    /// </example>
    [AttributeUsage(AttributeTargets.Method)]
    sealed class AssertionMethodAttribute : Attribute {
        /// <summary>
        /// Marker only; the checked parameter is chosen with AssertionConditionAttribute on one of
        /// the method's parameters.
        /// </summary>
        public AssertionMethodAttribute() {
        }
    }
}
