/*
 * Local definitions of code-analysis annotation attributes, declared internal so the assembly
 * carries its own copies. They hold only the values given to their constructors and have no
 * runtime behavior. Analysis tools read them from metadata to learn, for instance, that a method
 * is an assertion, that a parameter receives the caller's parameter name, or that a string is a
 * format pattern.
 */
using System;

namespace JetBrains.Annotations
{
  [AttributeUsage(AttributeTargets.All, Inherited = true)]
  internal sealed class LocalizationRequiredAttribute : Attribute
  {
    public LocalizationRequiredAttribute(bool required)
    {
      Required = required;
    }

    /// <summary>
    /// Required also has a public setter, so named-argument syntax can set it besides the
    /// constructor.
    /// </summary>
    [UsedImplicitly]
    public bool Required { get; set; }

    /// <summary>
    /// The class is sealed, so the 'as' cast matches only this exact type, and equality then rests
    /// on Required alone.
    /// </summary>
    public override bool Equals(object obj)
    {
      var attribute = obj as LocalizationRequiredAttribute;
      return attribute != null && attribute.Required == Required;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }

  /// <summary>
  /// Marks a string parameter that receives the name of the caller's own parameter, as
  /// parameterName does in DataContract.NotNull.
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, Inherited = true)]
  internal sealed class InvokerParameterNameAttribute : Attribute
  {
  }

  /// <summary>
  /// Marks a method that throws when its condition parameter fails, as the DataContract guards do.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, Inherited = true)]
  internal sealed class AssertionMethodAttribute : Attribute
  {
  }

  [AttributeUsage(AttributeTargets.Parameter, Inherited = true)]
  internal sealed class AssertionConditionAttribute : Attribute
  {
    /// <summary>
    /// Holds which value of the marked parameter counts as passing, for example IS_TRUE for
    /// Requires or IS_NOT_NULL for NotNull.
    /// </summary>
    private readonly AssertionConditionType _conditionType;

    public AssertionConditionAttribute(AssertionConditionType conditionType)
    {
      _conditionType = conditionType;
    }

    public AssertionConditionType ConditionType
    {
      get { return _conditionType; }
    }
  }

  /// <summary>
  /// Marks a method after which control never continues normally; the DataContract Raise helpers
  /// always throw and carry it.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, Inherited = true)]
  internal sealed class TerminatesProgramAttribute : Attribute
  {
  }

  [AttributeUsage(
    AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter |
    AttributeTargets.Delegate, Inherited = true)]
  internal sealed class CanBeNullAttribute : Attribute
  {
  }

  /// <summary>
  /// DataContract puts this on the message parameters of its Raise helpers.
  /// </summary>
  [AttributeUsage(
    AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter |
    AttributeTargets.Delegate, Inherited = true)]
  internal sealed class NotNullAttribute : Attribute
  {
  }

  [AttributeUsage(AttributeTargets.All, Inherited = true)]
  // This attribute is intended to mark publicly available API that should not be removed and so is treated as used by unit's source code analysis.
  // As well it field is utilized by ReSharper to prevent code from being marked as unused.
  internal sealed class UsedImplicitlyAttribute : Attribute
  {
    [UsedImplicitly]
    public UsedImplicitlyAttribute()
      : this(ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.Default)
    {
    }

    /// <summary>
    /// Every other constructor chains here and substitutes Default for any flag set it was not
    /// given.
    /// </summary>
    [UsedImplicitly]
    public UsedImplicitlyAttribute(ImplicitUseKindFlags useKindFlags, ImplicitUseTargetFlags targetFlags)
    {
      UseKindFlags = useKindFlags;
      TargetFlags = targetFlags;
    }

    [UsedImplicitly]
    public UsedImplicitlyAttribute(ImplicitUseKindFlags useKindFlags)
      : this(useKindFlags, ImplicitUseTargetFlags.Default)
    {
    }

    [UsedImplicitly]
    public UsedImplicitlyAttribute(ImplicitUseTargetFlags targetFlags)
      : this(ImplicitUseKindFlags.Default, targetFlags)
    {
    }

    [UsedImplicitly]
    public ImplicitUseKindFlags UseKindFlags { get; private set; }

    [UsedImplicitly]
    public ImplicitUseTargetFlags TargetFlags { get; private set; }
  }

  [AttributeUsage(AttributeTargets.Class, Inherited = true)]
  // When applied to a attribute type, marks the attribute as being possibly used by default
  // even if it's never used explicitly in a source code
  internal sealed class MeansImplicitUseAttribute : Attribute
  {
    [UsedImplicitly]
    public MeansImplicitUseAttribute()
      : this(ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.Default)
    {
    }

    /// <summary>
    /// As with UsedImplicitlyAttribute, the shorter constructors funnel here with Default for the
    /// missing flags.
    /// </summary>
    [UsedImplicitly]
    public MeansImplicitUseAttribute(ImplicitUseKindFlags useKindFlags, ImplicitUseTargetFlags targetFlags)
    {
      UseKindFlags = useKindFlags;
      TargetFlags = targetFlags;
    }

    [UsedImplicitly]
    public MeansImplicitUseAttribute(ImplicitUseKindFlags useKindFlags)
      : this(useKindFlags, ImplicitUseTargetFlags.Default)
    {
    }

    [UsedImplicitly]
    public MeansImplicitUseAttribute(ImplicitUseTargetFlags targetFlags)
      : this(ImplicitUseKindFlags.Default, targetFlags)
    {
    }

    [UsedImplicitly]
    public ImplicitUseKindFlags UseKindFlags { get; private set; }

    [UsedImplicitly]
    public ImplicitUseTargetFlags TargetFlags { get; private set; }
  }

  /// <summary>
  /// Names the parameter that holds the format pattern. DataContract passes "message", whose text
  /// goes to string.Format with the params arguments.
  /// </summary>
  [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, Inherited = true)]
  internal sealed class StringFormatMethodAttribute : Attribute
  {
    public StringFormatMethodAttribute(string formatParameterName)
    {
      FormatParameterName = formatParameterName;
    }

    [UsedImplicitly]
    public string FormatParameterName { get; private set; }
  }
}
