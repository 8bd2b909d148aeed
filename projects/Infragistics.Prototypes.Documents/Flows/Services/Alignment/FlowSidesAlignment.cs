/*
 * Narrows the general sides alignment for flow documents: single-element snapping is offered only
 * when the node being moved or resized has a model, and is otherwise left to the base
 * SidesAlignment.
 */
using System;
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Flows.Services.Alignment
{
    public class FlowSidesAlignment : SidesAlignment
    {
        public override ISnap TryInitialize(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, System.Windows.Point mousePosition)
        {            
            if (elementBeingUpdated.Model == null)
            {
                return null;
            }
            return base.TryInitialize(elementBeingUpdated, boundsPartsBeingUpdated, unconstrainedBounds, mousePosition);
        }

        /// <summary>
        /// Returning null means side snapping is never offered when several elements are updated
        /// together.
        /// </summary>
        public override ISnap TryInitializeForMultiple(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, System.Windows.Point mousePosition, HashSet<DataObject> models, Func<DataObject, DataObjectTreeNode> toNode)
        {
            return null;
        }      
    }
}
