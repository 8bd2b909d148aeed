using System;

namespace JetBrains.Annotations {
    /// <summary>
    /// Indicates that the marked method unconditionally terminates control flow execution.
    /// For example, it could unconditionally throw exception.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    sealed class TerminatesProgramAttribute : Attribute {
        /// <summary>
        /// Marker only; analysis treats code after a call to the marked method as unreachable.
        /// </summary>
        public TerminatesProgramAttribute() {
        }
    }
}
