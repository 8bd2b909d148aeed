/*
 * An exported engine service that builds the processing scheme for a report item on first request,
 * through that item's planner, and caches it for the life of this instance. GetAllSchemas returns
 * the cache's live values, so it lists only items already requested.
 */
namespace Infragistics.Reports.Engine
{
	using System.Collections.Generic;
	using System.ComponentModel.Composition;

	[Export(typeof(IEngineService))]
	[ExportMetadata("ServiceType", typeof(IPlanSchemaManager))]
    class PlanSchemaManager : ServiceModelFacade<IPlanSchemaManager>, IPlanSchemaManager 
	{
        private readonly IDictionary<ReportItem, IDataProcessingScheme> _processingSchemesCache = new Dictionary<ReportItem, IDataProcessingScheme>();

        [ImportingConstructor]
        public PlanSchemaManager(IServiceModelManager serviceModel)
            : base(serviceModel)
        {
        }

        public IEnumerable<IDataProcessingScheme> GetAllSchemas()
        {
            return this._processingSchemesCache.Values;
        }

        public IDataProcessingScheme GetSchema(ReportItem item)
        {
            // The cache is keyed by the item itself, so each item's plan is computed only once.
            if (!this._processingSchemesCache.ContainsKey(item))
            {
                this._processingSchemesCache[item] = this.ControlModel.GetPlanner(item).GetProcessingPlan();
            }

            return this._processingSchemesCache[item];
        }
	}
}
