using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Services.Alignment
{
    /// <summary>
    /// Base of the snap rules. A rule that handles only one element leaves
    /// TryInitializeForMultiple as it is, which gives no snap.
    /// </summary>
    public abstract class SnapProviderBase : ISnapProvider
    {
        public abstract ISnap TryInitialize(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, Point mousePosition);

        public virtual ISnap TryInitializeForMultiple(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, Point mousePosition, HashSet<DataObject> models, Func<DataObject, DataObjectTreeNode> toNode)
        {
            return null;
        }

        /// <summary>
        /// True when the model keeps its proportions on resize and the update changes its width or
        /// height: aligning one side would break the ratio.
        /// </summary>
        protected bool IsKeepProportionResize(DataObject model, BoundParts boundsPartsBeingUpdated)
        {
            if (model == null || (boundsPartsBeingUpdated & (BoundParts.Width | BoundParts.Height)) == BoundParts.None)
                return false;
            DesignMetadata metadata = MetadataReader.GetDesignMetadata(model);
            return metadata != null && metadata.ResizeKeepsProportions;
        }
    }
}
