using System;

namespace Infragistics.UX.Logging
{
    /// <summary>
    /// Indicates that the marked method is assertion method, i.e. it halts program
    /// execution if helpers fails.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class AssertionMethodAttribute
        : Attribute
    {
    }
}
