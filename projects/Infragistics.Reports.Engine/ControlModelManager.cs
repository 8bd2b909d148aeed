/*
 * Maps each report item's runtime type to factories that build the item's validator, planner,
 * processor and measurer, and invokes the matching factory for a given item. A factory comes from
 * an explicit Register call or, on the first request for a type, from the control model resolver
 * fetched through the service model. The chosen factory is cached in that role's dictionary, so
 * later requests for the same type skip resolution. When the resolver finds nothing, validators,
 * planners and measurers fall back to default classes, while processors throw. Every factory
 * receives this manager, so the objects it builds can ask for further models.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;

namespace Infragistics.Reports.Engine
{
    [ExportMetadata("ServiceType", typeof(IControlModelManager))]
    [Export(typeof(IEngineService))]
    internal class ControlModelManager : ServiceModelFacade<IControlModelManager>, IControlModelManager
    {
        #region Constructor

        [ImportingConstructor]
        internal ControlModelManager(IServiceModelManager serviceModel)
            : base(serviceModel)
        { }

        #endregion

        #region Fields

        /// <summary>
        /// These four maps are keyed by the exact runtime type from GetType, so a subclass does not
        /// reuse its base type's entry; each holds one factory per type, written by Register or
        /// cached by the matching Get method.
        /// </summary>
        private readonly IDictionary<Type, Func<ReportItem, IControlModelManager, IReportItemValidator>> _validatorFactories = new Dictionary<Type, Func<ReportItem, IControlModelManager, IReportItemValidator>>();

        private readonly IDictionary<Type, Func<ReportItem, IControlModelManager, IReportItemPlanner>> _plannerFactories = new Dictionary<Type, Func<ReportItem, IControlModelManager, IReportItemPlanner>>();

        private readonly IDictionary<Type, Func<ReportItem, IReportItemProcessorHost, IControlModelManager, IReportItemProcessor>> _processorFactories = new Dictionary<Type, Func<ReportItem, IReportItemProcessorHost, IControlModelManager, IReportItemProcessor>>();

        private readonly IDictionary<Type, Func<Instance.ReportItem, IControlModelManager, IReportItemMeasurer>> _measurerFactories = new Dictionary<Type, Func<Instance.ReportItem, IControlModelManager, IReportItemMeasurer>>();

        /// <summary>
        /// Filled by ControlResolver on the first cache miss, so the resolver service is looked up
        /// only when some Get method needs it.
        /// </summary>
        private IControlModelResolver _controlModelResolver;

        private IControlModelResolver ControlResolver
        {
            get
            {
                // Only a non-null result is stored; if GetService returns null, the next access
                // asks again.
                return this._controlModelResolver ?? (this._controlModelResolver = GetService<IControlModelResolver>());
            }
        }
        #endregion

        #region IControlModelManager Implementation

        /// <summary>
        /// Overwrites any earlier factory for the type, including one already cached from
        /// resolution; registering before the first Get call keeps the resolver out of it for that
        /// type.
        /// </summary>
        public void Register(Type controlType, Func<ReportItem, IControlModelManager, IReportItemValidator> validatorFactory)
        {
            this._validatorFactories[controlType] = validatorFactory;
        }

        public void Register(Type controlType, Func<ReportItem, IControlModelManager, IReportItemPlanner> plannerFactory)
        {
            this._plannerFactories[controlType] = plannerFactory;
        }

        public void Register(Type controlType, Func<ReportItem, IReportItemProcessorHost, IControlModelManager, IReportItemProcessor> processorFactory)
        {
            this._processorFactories[controlType] = processorFactory;
        }

        public void Register(Type controlType, Func<Instance.ReportItem, IControlModelManager, IReportItemMeasurer> measurerFactory)
        {
            this._measurerFactories[controlType] = measurerFactory;
        }

        public IReportItemValidator GetValidator(ReportItem reportItem)
        {
            // Checked before GetType, which would otherwise fail on a null item.
            DataContract.NotNull(reportItem, "reportItem");
            var type = reportItem.GetType();

            // On a miss the resolved or default factory is cached; e.g. once the default validator
            // is stored for a type, later calls for that type never consult the resolver again,
            // though Register can still replace it.
            if (!this._validatorFactories.ContainsKey(type))
            {
                Func<ReportItem, IControlModelManager, IReportItemValidator> controlValidatorFactory;
                if (!ControlResolver.Resolve(type, out controlValidatorFactory))
                {
                    controlValidatorFactory = (item, controlModel) => new DefaultControlValidator(item, controlModel);
                }
                this._validatorFactories[type] = controlValidatorFactory;
            }
            // Only the factory is cached; a new validator is built on every call.
            return this._validatorFactories[type].Invoke(reportItem, this);
        }

        public IReportItemPlanner GetPlanner(ReportItem reportItem)
        {
            DataContract.NotNull(reportItem, "reportItem");
            var type = reportItem.GetType();
            if (!this._plannerFactories.ContainsKey(type))
            {
                Func<ReportItem, IControlModelManager, IReportItemPlanner> controlPlannerFactory;
                if (!ControlResolver.Resolve(type, out controlPlannerFactory))
                {
                    // Default used when no planner export matches the type; it is cached like a
                    // resolved one.
                    controlPlannerFactory = (item, controlModel) => new DefaultControlPlanBuilder(item, controlModel);
                }
                this._plannerFactories[type] = controlPlannerFactory;
            }
            return this._plannerFactories[type].Invoke(reportItem, this);
        }

        public IReportItemProcessor GetProcessor(ReportItem reportItem, IReportItemProcessorHost host)
        {
            DataContract.NotNull(reportItem, "reportItem");
            DataContract.NotNull(host, "host");
            var type = reportItem.GetType();
            // Unlike the other roles there is no default processor here.
            if (!this._processorFactories.ContainsKey(type))
            {
                Func<ReportItem, IReportItemProcessorHost, IControlModelManager, IReportItemProcessor> controlProcessorFactory;
                if (!ControlResolver.Resolve(type, out controlProcessorFactory))
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unavailable Control Planner Factory for: [{0}]", type));
                this._processorFactories[type] = controlProcessorFactory;
            }
            // The host is passed through to the factory along with the item and this manager.
            return this._processorFactories[type].Invoke(reportItem, host, this);
        }

        /// <summary>
        /// Measurers work on Instance.ReportItem, a type separate from the ReportItem taken by the
        /// other roles, so its entries are keyed by instance item types.
        /// </summary>
        public IReportItemMeasurer GetMeasurer(Instance.ReportItem reportItem)
        {
            DataContract.NotNull(reportItem, "reportItem");
            var type = reportItem.GetType();
            if (!this._measurerFactories.ContainsKey(type))
            {
                Func<Instance.ReportItem, IControlModelManager, IReportItemMeasurer> controlMeasurerFactory;
                if (!ControlResolver.Resolve(type, out controlMeasurerFactory))
                    controlMeasurerFactory = (item, controlModel) => new DefaultControlMeasurer(item, controlModel);
                this._measurerFactories[type] = controlMeasurerFactory;
            }
            return this._measurerFactories[type].Invoke(reportItem, this);
        }
        #endregion
    }
}
