/*
 * Produces an ISnap for an element being updated from the bound parts being changed, its
 * unconstrained bounds and the mouse point; the multiple-element variant also takes a model set
 * and a model-to-node lookup.
 */
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;
using System;
using System.Windows;
namespace Infragistics.Prototypes.Documents.Services.Alignment
{
    public interface ISnapProvider{ISnap TryInitialize(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, Point mousePosition);ISnap TryInitializeForMultiple(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, Point mousePosition, HashSet<DataObject> models, Func<DataObject, DataObjectTreeNode> toNode);}
}
