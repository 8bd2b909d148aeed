/*
 * Reduces the factory exports discovered for a control type to one delegate per role for the
 * control model manager. Each Resolve overload asks the discoverer for matching exports, takes the
 * first one and reads its Lazy value. If none match, it reports failure with a null delegate. It
 * keeps no cache, as the control model manager caches whatever it returns.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;

namespace Infragistics.Reports.Engine
{
    [Export(typeof(IEngineService))]
    [ExportMetadata("ServiceType", typeof(IControlModelResolver))]
    internal class ControlModelResolver : IControlModelResolver
    {
        #region Constructor

        /// <summary>
        /// Fetches the discoverer from the service model with this resolver's interface as
        /// consumer, then delegates to the other constructor.
        /// </summary>
        [ImportingConstructor]
        internal ControlModelResolver(IServiceModelManager serviceModel)
            : this(serviceModel.GetService<IControlModelDiscoverer, IControlModelResolver>())
        { }

        internal ControlModelResolver(IControlModelDiscoverer discoverer)
        {
            // A null discoverer is rejected up front, so the Resolve methods can use it without
            // checks.
            DataContract.NotNull(discoverer, "discoverer");
            this._controlModelDiscoverer = discoverer;
        }
        #endregion

        private readonly IControlModelDiscoverer _controlModelDiscoverer;

        #region IControlModelResolver Members

        public bool Resolve(Type controlType, out Func<ReportItem, IControlModelManager, IReportItemValidator> validatorFactory)
        {
            // ToList runs the deferred filter once so Any and First do not enumerate it twice;
            // with several matching exports, the first in catalog order wins and the rest are
            // ignored.
            var factories = this._controlModelDiscoverer.DiscoverValidator(controlType).ToList();
            if (factories.Any())
            {
                // Reading Value creates the export through the discoverer's container.
                validatorFactory = factories.First().Value;
                return true;
            }
            // Out parameters must be assigned, so null goes with false and the caller picks its
            // own fallback.
            validatorFactory = null;
            return false;
        }

        public bool Resolve(Type controlType, out Func<ReportItem, IControlModelManager, IReportItemPlanner> plannerFactory)
        {
            var factories = this._controlModelDiscoverer.DiscoverPlanner(controlType).ToList();
            if (factories.Any())
            {
                plannerFactory = factories.First().Value;
                return true;
            }
            plannerFactory = null;
            return false;
        }

        public bool Resolve(Type controlType, out Func<ReportItem, IReportItemProcessorHost, IControlModelManager, IReportItemProcessor> processorFactory)
        {
            var factories = this._controlModelDiscoverer.DiscoverProcessor(controlType).ToList();
            if (factories.Any())
            {
                processorFactory = factories.First().Value;
                return true;
            }
            processorFactory = null;
            return false;
        }

        public bool Resolve(Type controlType, out Func<Instance.ReportItem, IControlModelManager, IReportItemMeasurer> measurerFactory)
        {
            var factories = this._controlModelDiscoverer.DiscoverMeasurer(controlType).ToList();
            if (factories.Any())
            {
                measurerFactory = factories.First().Value;
                return true;
            }
            measurerFactory = null;
            return false;
        }
        #endregion
    }
}
