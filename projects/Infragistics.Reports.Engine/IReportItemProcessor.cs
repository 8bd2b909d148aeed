namespace Infragistics.Reports.Engine
{
    /// <summary>
    /// Turns a report item of the definition into its instance, within the space given (again and again while the item
    /// splits over fragments).
    /// </summary>
    internal interface IReportItemProcessor
    {
        ProcessingStatus ProcessingStatus { get; }

        Instance.ReportItem ProcessItem(Rectangle boundaries);

        ReportItem ReportItemDefinition { get; }

        void Cancel();
    }

    /// <summary>
    /// Grows an item instance to fit its content once processed; true when its size changed.
    /// </summary>
    internal interface IReportItemMeasurer
    {
        bool MeasureAndRelayout();
    }

    /// <summary>
    /// Builds the data processing scheme of a report item (the data its regions need).
    /// </summary>
    internal interface IReportItemPlanner
    {
        IDataProcessingScheme GetProcessingPlan();
    }

    /// <summary>
    /// Checks a report item of the definition.
    /// </summary>
    internal interface IReportItemValidator
    {
        System.Collections.Generic.IEnumerable<EngineError> Validate();
    }
}
