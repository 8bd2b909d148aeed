using System;

namespace JetBrains.Annotations {
    /// <summary>
    /// Indicates that the marked parameter receives the name of a parameter of the calling method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    sealed class InvokerParameterNameAttribute : Attribute {
        /// <summary>
        /// Marker only; tooling checks that the argument matches a parameter name of the calling
        /// method.
        /// </summary>
        public InvokerParameterNameAttribute() {
        }
    }
}
