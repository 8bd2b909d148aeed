/*
 * Collects validator, planner, processor and measurer factory exports from the system MEF catalog
 * and filters them by the control type named in each export's metadata. The constructor builds a
 * composition container over that catalog and composes this object, which fills the four
 * ImportMany collections. The Discover methods then only query those collections, one per role.
 * The container belongs to this object and is released in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;

namespace Infragistics.Reports.Engine
{
    [Export(typeof(IEngineService))]
    [ExportMetadata("ServiceType", typeof(IControlModelDiscoverer))]
    internal class ControlModelMefDiscoverer : IControlModelDiscoverer, IEngineService, IDisposable
    {
        #region Constructor

        /// <summary>
        /// Gets the catalogs from the service model with this discoverer's interface as the
        /// consumer type, then composes through the other constructor.
        /// </summary>
        [ImportingConstructor]
        internal ControlModelMefDiscoverer(IServiceModelManager serviceModel)
            : this(serviceModel.GetService<IMefCatalogs, IControlModelDiscoverer>())
        { }

        internal ControlModelMefDiscoverer(IMefCatalogs mefCatalogs)
        {
            this._container = new CompositionContainer(mefCatalogs.SystemCatalog);
            // ComposeParts fills the four ImportMany properties here, which the Discover methods
            // rely on; they are not set anywhere else.
            this._container.ComposeParts(this);
        }

        #endregion

        /// <summary>
        /// Kept for the object's lifetime because the Lazy exports are created through it when
        /// their Value is read.
        /// </summary>
        private readonly CompositionContainer _container;

        #region Properties

        /// <summary>
        /// ImportMany gathers every export whose contract matches this delegate type; each Lazy
        /// exposes its metadata, including ControlType, without creating the factory.
        /// </summary>
        [ImportMany]
        internal IEnumerable<Lazy<Func<ReportItem, IControlModelManager, IReportItemValidator>, IControlFactoryMetadataView>> ValidatorFactories
        {
            get;
            set;
        }

        [ImportMany]
        internal IEnumerable<Lazy<Func<ReportItem, IControlModelManager, IReportItemPlanner>, IControlFactoryMetadataView>> PlannerFactories
        {
            get;
            set;
        }

        [ImportMany]
        internal IEnumerable<Lazy<Func<ReportItem, IReportItemProcessorHost, IControlModelManager, IReportItemProcessor>, IControlFactoryMetadataView>> ProcessorFactories
        {
            get;
            set;
        }

        [ImportMany]
        internal IEnumerable<Lazy<Func<Instance.ReportItem, IControlModelManager, IReportItemMeasurer>, IControlFactoryMetadataView>> MeasurerFactories
        {
            get;
            set;
        }

        #endregion

        #region IControlModelDiscoverer Implementation

        public IEnumerable<Lazy<Func<ReportItem, IControlModelManager, IReportItemValidator>, IControlFactoryMetadataView>> DiscoverValidator(Type controlType)
        {
            // Where is deferred and compares types for exact equality, so the result may hold
            // several exports or none, in catalog order.
            return this.ValidatorFactories.Where(factory => factory.Metadata.ControlType == controlType);
        }

        public IEnumerable<Lazy<Func<ReportItem, IControlModelManager, IReportItemPlanner>, IControlFactoryMetadataView>> DiscoverPlanner(Type controlType)
        {
            return this.PlannerFactories.Where(factory => factory.Metadata.ControlType == controlType);
        }

        public IEnumerable<Lazy<Func<ReportItem, IReportItemProcessorHost, IControlModelManager, IReportItemProcessor>, IControlFactoryMetadataView>> DiscoverProcessor(Type controlType)
        {
            return this.ProcessorFactories.Where(factory => factory.Metadata.ControlType == controlType);
        }

        public IEnumerable<Lazy<Func<Instance.ReportItem, IControlModelManager, IReportItemMeasurer>, IControlFactoryMetadataView>> DiscoverMeasurer(Type controlType)
        {
            return this.MeasurerFactories.Where(factory => factory.Metadata.ControlType == controlType);
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public void Dispose()
        {
            // Disposing the container ends its composition; Lazy exports not yet read should not
            // be created afterwards.
            this._container.Dispose();
        }
        #endregion
    }
}
