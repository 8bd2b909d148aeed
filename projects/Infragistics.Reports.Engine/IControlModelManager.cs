/*
 * Declares how the engine finds per-item-type services. The manager registers and hands out
 * factories building a validator, planner, processor or measurer for a report item. The discoverer
 * lists the exported factories for a control type together with their metadata, and the resolver
 * picks one, reporting through its bool result whether a factory was found. Validators, planners
 * and processors work on the definition's ReportItem, while measurers work on Instance.ReportItem,
 * and only processors also need a processor host.
 */
namespace Infragistics.Reports.Engine
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The validators, planners, processors and measurers of the types of report items, registered or discovered.
    /// </summary>
    internal interface IControlModelManager : IServiceModelFacade, IEngineService
    {
        /// <summary>
        /// The four Register overloads differ only in the factory delegate's type, which decides
        /// the kind of service registered for controlType.
        /// </summary>
        void Register(Type controlType, Func<ReportItem, IControlModelManager, IReportItemValidator> validatorFactory);

        void Register(Type controlType, Func<ReportItem, IControlModelManager, IReportItemPlanner> plannerFactory);

        void Register(Type controlType, Func<ReportItem, IReportItemProcessorHost, IControlModelManager, IReportItemProcessor> processorFactory);

        void Register(Type controlType, Func<Instance.ReportItem, IControlModelManager, IReportItemMeasurer> measurerFactory);

        IReportItemValidator GetValidator(ReportItem reportItem);

        IReportItemPlanner GetPlanner(ReportItem reportItem);

        /// <summary>
        /// The host is passed through to the processor factory with the item.
        /// </summary>
        IReportItemProcessor GetProcessor(ReportItem reportItem, IReportItemProcessorHost host);

        /// <summary>
        /// Takes the Instance.ReportItem produced by processing rather than the definition's
        /// ReportItem.
        /// </summary>
        IReportItemMeasurer GetMeasurer(Instance.ReportItem reportItem);
    }

    /// <summary>
    /// Finds the exported factories of a type of report item.
    /// </summary>
    internal interface IControlModelDiscoverer : IEngineService
    {
        /// <summary>
        /// Lazy entries let a caller read each factory's metadata and choose one before any factory
        /// value is created.
        /// </summary>
        IEnumerable<Lazy<Func<ReportItem, IControlModelManager, IReportItemValidator>, IControlFactoryMetadataView>> DiscoverValidator(Type controlType);

        IEnumerable<Lazy<Func<ReportItem, IControlModelManager, IReportItemPlanner>, IControlFactoryMetadataView>> DiscoverPlanner(Type controlType);

        IEnumerable<Lazy<Func<ReportItem, IReportItemProcessorHost, IControlModelManager, IReportItemProcessor>, IControlFactoryMetadataView>> DiscoverProcessor(Type controlType);

        IEnumerable<Lazy<Func<Instance.ReportItem, IControlModelManager, IReportItemMeasurer>, IControlFactoryMetadataView>> DiscoverMeasurer(Type controlType);
    }

    /// <summary>
    /// Picks the factory of a type of report item among the discovered ones.
    /// </summary>
    internal interface IControlModelResolver : IEngineService
    {
        /// <summary>
        /// Returns whether a factory was found, handing it out through the out parameter.
        /// </summary>
        bool Resolve(Type controlType, out Func<ReportItem, IControlModelManager, IReportItemValidator> validatorFactory);

        bool Resolve(Type controlType, out Func<ReportItem, IControlModelManager, IReportItemPlanner> plannerFactory);

        bool Resolve(Type controlType, out Func<ReportItem, IReportItemProcessorHost, IControlModelManager, IReportItemProcessor> processorFactory);

        bool Resolve(Type controlType, out Func<Instance.ReportItem, IControlModelManager, IReportItemMeasurer> measurerFactory);
    }
}
