using System;

namespace JetBrains.Annotations {
    /// <summary>
    /// Indicates that the marked parameter is checked in the annotated method. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    sealed class AssertionConditionAttribute : Attribute {
        /// <summary>
        /// The condition type tells analysis what holds after the call returns, for example that
        /// the value is true or not null.
        /// </summary>
        public AssertionConditionAttribute(AssertionConditionType conditionType) {
            this.ConditionType = conditionType;
        }

        public AssertionConditionType ConditionType { get; private set; }
    }
}
