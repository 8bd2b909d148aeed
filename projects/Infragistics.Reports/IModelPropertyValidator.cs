namespace Infragistics.Reports
{
    /// <summary>
    /// Validates the value of a report model property, named by a <see cref="ModelPropertyValidatorAttribute"/>.
    /// </summary>
    internal interface IModelPropertyValidator
    {
        bool Validate(string propertyName, object value, Report report, out string errorMessage);
    }
}
