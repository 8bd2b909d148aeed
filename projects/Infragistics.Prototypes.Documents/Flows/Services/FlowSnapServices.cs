/*
 * Decides which flow models take part in snapping: a connector is skipped but its children are
 * still visited, a Flow is visited, and every other model follows the base rules.
 */
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Model.Flows;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Documents.Flows.Services
{
    public class FlowSnapServices : SnapServices
    {
        public FlowSnapServices(DesignerServices services)
            : base(services)
        {
        }

        protected override DataObjectTree.VisitingCriteria ConsiderModelForSnaps(DataObjectTreeNode node, HashSet<DataObject> snapModels)
        {
            if (node.Model is Connector)
            {
                return DataObjectTree.VisitingCriteria.IgnoreSelfAndVisitChildren;
            }
            if (node.Model is Flow)
            {
                return DataObjectTree.VisitingCriteria.Visit;
            }
            return base.ConsiderModelForSnaps(node, snapModels);
        }
    }
}
