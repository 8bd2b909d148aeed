using System;

namespace Infragistics.UX.Logging
{
    /// <summary>
    /// Marks whether text should be localized; read by code-analysis tools only.
    /// </summary>
    [AttributeUsage(
      AttributeTargets.All,
      AllowMultiple = false,
      Inherited = true)]
    public sealed class LocalizationRequiredAttribute
        : Attribute
    {
        public LocalizationRequiredAttribute(bool required)
        {
            Required = required;
        }

        [UsedImplicitly]
        public bool Required { get; set; }

        /// <summary>
        /// Equal when both are this attribute type with the same Required value.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            LocalizationRequiredAttribute target = obj as LocalizationRequiredAttribute;
            return target != null && target.Required == Required;
        }

        /// <summary>
        /// Uses the base hash so equal instances keep equal hashes as the base attribute hash
        /// requires.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }
    }


    /// <summary>
    /// Indicates that the function argument should be string literal and match one
    /// of the parameters of the caller function. For example, 
    /// <see cref="ArgumentNullException"/> has such parameter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public sealed class InvokerParameterNameAttribute
        : Attribute
    {
    }


    /// <summary>
    /// Indicates the condition parameter of the assertion method.
    /// The method itself should be marked by <see cref="AssertionMethodAttribute"/>
    /// attribute. The mandatory argument of the attribute is the assertion type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public sealed class AssertionConditionAttribute
        : Attribute
    {
        /// <summary>
        /// The condition type tells tools which outcome of the marked argument lets execution
        /// continue.
        /// </summary>
        public AssertionConditionAttribute(AssertionConditionType conditionType)
        {
            ConditionType = conditionType;
        }


        /// <summary>
        /// Set only through the constructor.
        /// </summary>
        public AssertionConditionType ConditionType { get; private set; }
    }


    /// <summary>
    /// Indicates that marked element could be <see langword="null"/> in some circumstances.
    /// Useful for <c>ReSharper</c> to prevent the code from being underlined 
    /// with warning. Values of the fields and properties should be checked
    /// whether they are <see langword="null"/> or not due to denote high level
    /// of code quality.
    /// </summary>
    [AttributeUsage(
      AttributeTargets.Method
      | AttributeTargets.Parameter
      | AttributeTargets.Property
      | AttributeTargets.Delegate
      | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public sealed class CanBeNullAttribute
        : Attribute
    {
    }


    /// <summary>
    /// Indicates that marked element definitely never could be null
    /// and should be processed as having a "non-null" state by developer tools.
    /// </summary>
    [AttributeUsage(
      AttributeTargets.Method
      | AttributeTargets.Parameter
      | AttributeTargets.Property
      | AttributeTargets.Delegate
      | AttributeTargets.Field
      , AllowMultiple = false, Inherited = true)]
    public sealed class NotNullAttribute
        : Attribute
    {
    }
}
