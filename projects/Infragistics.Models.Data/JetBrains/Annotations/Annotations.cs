using System;

#pragma warning disable 1591, 420
namespace JetBrains.Annotations
{
    /// <summary>
    ///     Indicates that the marked method builds string by format pattern and (optional) arguments.
    ///     Parameter, which contains format string, should be given in constructor. The format string
    ///     should be in <see cref="string.Format(string,object[])" />-like form
    /// </summary>
    /// <example><code>
    /// [StringFormatMethod("message")]
    /// string ShowError(string message, params object[] args) { /* do something */ }
    /// 
    /// void Foo() {
    ///   ShowError("Failed: {0}"); // Warning: Non-existing argument in format string
    ///   ShowError("Failed: {0}", "connection lost"); // Ok -->
    /// }
    /// </code>
    ///     Methods decorated with this attribute MUST contain the formatString parameter.
    ///     This attribute allows R# to provide formatting assistance for non-existing arguments, argument format strings, redundant or missing arguments etc
    /// </example>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor, Inherited = true)]
    internal sealed class StringFormatMethodAttribute : Attribute
    {
        /// <param name="formatParameterName">
        ///     Specifies which parameter of an annotated method should be treated as format-string
        /// </param>
        public StringFormatMethodAttribute(string formatParameterName)
        {
            // This name must match a parameter of the annotated method; that parameter is read as
            // the format string.
            FormatParameterName = formatParameterName;
        }

        /// <summary>
        /// Gets the format parameter name.
        /// </summary>
        /// <value>
        /// The format parameter name.
        /// </value>
        [UsedImplicitly]
        public string FormatParameterName { get; private set; }
    }

    /// <summary>
    ///     Indicates that the marked method explicitly or implicitly terminates the program.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    internal sealed class TerminatesProgramAttribute : Attribute { }

    /// <summary>
    ///     Indicates that the value of marked parameter, field or property is localized string.
    ///     <example><code>
    /// void Foo([LocalizationRequired(true)] string s) {}
    /// void Bar() {
    ///   Foo("My message to user"); // Warning: User visible string
    /// }
    /// </code></example>
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = true)]
    internal sealed class LocalizationRequiredAttribute : Attribute
    {
        /// <summary>
        /// Passing false marks the strings as not needing translation, as the checks in
        /// DataContract do.
        /// </summary>
        public LocalizationRequiredAttribute(bool required)
        {
            Required = required;
        }

        [UsedImplicitly]
        public bool Required { get; set; }

        /// <summary>
        /// Two instances are equal when their Required flags match.
        /// </summary>
        public override bool Equals(object obj)
        {
            var attribute = obj as LocalizationRequiredAttribute;
            return attribute != null && attribute.Required == Required;
        }

        /// <summary>
        /// The base hash does not follow the Required flag, so two instances that are equal here
        /// can still give different hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
    /// <summary>
    ///     Indicates that the value of a marked method parameter should be evaluated as constant.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = true)]
    internal sealed class AssertionConditionAttribute : Attribute
    {
        /// <summary>
        /// Tells the analysis which value of the marked parameter lets execution continue past the
        /// assertion method.
        /// </summary>
        private readonly AssertionConditionType conditionType;

        /// <param name="conditionType">Specifies condition type</param>
        public AssertionConditionAttribute(AssertionConditionType conditionType)
        {
            this.conditionType = conditionType;
        }

        public AssertionConditionType ConditionType
        {
            get { return this.conditionType; }
        }
    }

    /// <summary>
    ///     Indicates that the marked method checks a condition and halts control flow
    ///     when the condition is not satisfied.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    internal sealed class AssertionMethodAttribute : Attribute { }


    /// <summary>
    ///     Indicates the type of parameter check used in <see cref="AssertionConditionAttribute" />
    /// </summary>
    internal enum AssertionConditionType
    {
        /// <summary>
        ///     Indicates that the marked parameter should be evaluated to true
        /// </summary>
        IS_TRUE = 0,

        /// <summary>
        ///     Indicates that the marked parameter should be evaluated to false
        /// </summary>
        IS_FALSE = 1,

        /// <summary>
        ///     Indicates that the marked parameter should be evaluated to null value
        /// </summary>
        IS_NULL = 2,

        /// <summary>
        ///     Indicates that the marked parameter should be evaluated to not null value
        /// </summary>
        IS_NOT_NULL = 3,
    }

    /// <summary>
    ///     Indicates that the marked parameter holds the name of a parameter of the calling method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = true)]
    internal sealed class InvokerParameterNameAttribute : Attribute { }
    /// <summary>
    /// Indicates that marked symbol is allowed to be null, so corresponding value check is not required
    /// </summary>
    /// <example><code>
    /// [Pure]
    /// object GetValue([CanBeNull] object o)
    /// {
    ///     return o != null ? o.Value : null; // return o == null ? null : o.Value; not required
    /// }
    /// </code></example>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Delegate, Inherited = true)]
    internal sealed class CanBeNullAttribute : Attribute { }

    /// <summary>
    /// Indicates that marked symbol is forbidden to be null, so corresponding value check is required
    /// </summary>
    /// <remarks>
    /// <example><code>
    /// [Pure]
    /// object GetValue([NotNull] object o)
    /// {
    ///     return o.Value; // Correct
    ///     return o == null ? null : o.Value; // Warning: redundant check 
    /// }
    /// </code>
    /// <para><see cref="ArgumentNullException"/> should be thrown if some argument <c>arg</c> is null and parameter <c>arg</c> is NOT annotated as <see cref="CanBeNullAttribute"/></para>
    /// <para><see cref="ArgumentException"/> should be thrown if some argument <c>arg</c> is '', null or empty and parameter <c>arg</c> is NOT annotated as <see cref="CanBeNullAttribute"/></para>
    /// </example>
    /// </remarks>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Delegate, Inherited = true)]
    internal sealed class NotNullAttribute : Attribute { }

    /// <summary>
    /// Indicates that marked element could be automatically used by the execution environment or external tools e.g. Entity Framework, NUnit etc
    /// </summary>
    /// <example><code>
    /// [UsedImplicitly] class TestClass {
    ///   [UsedImplicitly] public int Id { get; set; } // Property used implicitly by Entity Framework 
    /// }
    /// </code></example>
    [AttributeUsage(AttributeTargets.All, Inherited = true)]
    internal sealed class UsedImplicitlyAttribute : Attribute
    {
        /// <summary>
        /// Marked used-implicitly so the analysis does not flag these members as unused.
        /// </summary>
        [UsedImplicitly]
        public UsedImplicitlyAttribute()
            : this(ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.Default) { }

        [UsedImplicitly]
        public UsedImplicitlyAttribute(ImplicitUseKindFlags useKindFlags, ImplicitUseTargetFlags targetFlags)
        {
            // Both flag sets default to Default when not given by the shorter constructors.
            this.UseKindFlags = useKindFlags;
            this.TargetFlags = targetFlags;
        }

        [UsedImplicitly]
        public UsedImplicitlyAttribute(ImplicitUseKindFlags useKindFlags) : this(useKindFlags, ImplicitUseTargetFlags.Default) { }

        [UsedImplicitly]
        public UsedImplicitlyAttribute(ImplicitUseTargetFlags targetFlags) : this(ImplicitUseKindFlags.Default, targetFlags) { }

        [UsedImplicitly]
        public ImplicitUseKindFlags UseKindFlags { get; private set; }

        [UsedImplicitly]
        public ImplicitUseTargetFlags TargetFlags { get; private set; }
    }

    /// <summary>
    /// Should be used on attributes and causes ReSharper to not mark symbols marked with such attributes as unused (as well as by other usage inspections)
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class MeansImplicitUseAttribute : Attribute
    {
        /// <summary>
        /// Same shape as UsedImplicitlyAttribute; applied to other attribute types so the symbols
        /// they mark are also treated as used.
        /// </summary>
        [UsedImplicitly]
        public MeansImplicitUseAttribute()
            : this(ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.Default) { }

        [UsedImplicitly]
        public MeansImplicitUseAttribute(ImplicitUseKindFlags useKindFlags, ImplicitUseTargetFlags targetFlags)
        {
            this.UseKindFlags = useKindFlags;
            this.TargetFlags = targetFlags;
        }

        [UsedImplicitly]
        public MeansImplicitUseAttribute(ImplicitUseKindFlags useKindFlags) : this(useKindFlags, ImplicitUseTargetFlags.Default) { }

        [UsedImplicitly]
        public MeansImplicitUseAttribute(ImplicitUseTargetFlags targetFlags) : this(ImplicitUseKindFlags.Default, targetFlags) { }

        [UsedImplicitly]
        public ImplicitUseKindFlags UseKindFlags { get; private set; }

        [UsedImplicitly]
        public ImplicitUseTargetFlags TargetFlags { get; private set; }
    }
}
#pragma warning restore 1591
