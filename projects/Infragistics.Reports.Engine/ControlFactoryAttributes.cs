namespace Infragistics.Reports.Engine
{
    using System;
    using System.ComponentModel.Composition;

    /// <summary>
    /// The metadata of an exported control factory: the type of report item it serves.
    /// </summary>
    public interface IControlFactoryMetadataView
    {
        Type ControlType { get; }
    }

    /// <summary>
    /// Exports a method as the processor factory of a type of report item.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    internal sealed class ControlProcessorFactoryAttribute : ExportAttribute, IControlFactoryMetadataView
    {
        public ControlProcessorFactoryAttribute(Type controlType)
            : base(typeof(Func<ReportItem, IReportItemProcessorHost, IControlModelManager, IReportItemProcessor>))
        {
            this.ControlType = controlType;
        }

        public Type ControlType { get; private set; }
    }

    /// <summary>
    /// Exports a method as the measurer factory of a type of item instance.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    internal sealed class ControlMeasurerFactoryAttribute : ExportAttribute, IControlFactoryMetadataView
    {
        public ControlMeasurerFactoryAttribute(Type controlType)
            : base(typeof(Func<Instance.ReportItem, IControlModelManager, IReportItemMeasurer>))
        {
            this.ControlType = controlType;
        }

        public Type ControlType { get; private set; }
    }

    /// <summary>
    /// Exports a method as the planner factory of a type of report item.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    internal sealed class ControlPlannerFactoryAttribute : ExportAttribute, IControlFactoryMetadataView
    {
        public ControlPlannerFactoryAttribute(Type controlType)
            : base(typeof(Func<ReportItem, IControlModelManager, IReportItemPlanner>))
        {
            this.ControlType = controlType;
        }

        public Type ControlType { get; private set; }
    }

    /// <summary>
    /// Exports a method as the validator factory of a type of report item.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    internal sealed class ControlValidatorFactoryAttribute : ExportAttribute, IControlFactoryMetadataView
    {
        public ControlValidatorFactoryAttribute(Type controlType)
            : base(typeof(Func<ReportItem, IControlModelManager, IReportItemValidator>))
        {
            this.ControlType = controlType;
        }

        public Type ControlType { get; private set; }
    }
}
