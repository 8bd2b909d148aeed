namespace Infragistics.Reports.Engine
{
    using Infragistics.Reports.Expressions;

    /// <summary>
    /// One sort key of a data requirement.
    /// </summary>
    internal interface ISortDataRequirement
    {
        Expression Expression { get; set; }

        bool IsDesc { get; set; }
    }
}
