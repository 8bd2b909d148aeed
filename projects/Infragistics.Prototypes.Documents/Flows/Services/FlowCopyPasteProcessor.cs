/*
 * Adjusts flow objects around copy and paste. Each copy gets a UUID generated from its original.
 * After a paste, OnObjectsPasted first moves all pasted steps by one shared offset. The offset is
 * based on the leftmost step from GetFirstObject: it brings that step to the viewport center when
 * the step is off screen, and adds 10 when a step already sits at the target spot. It then prunes
 * connectors: CleanConnectors deletes stray connectors on existing endpoint steps, and pasted
 * connectors that duplicate a connection or have an endpoint in neither the paste nor the flow are
 * deleted and dropped from the list.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Flows.Services
{
    public class FlowCopyPasteProcessor : ICopyProcessor
    {
        private readonly FlowDesignerServices _services;

        public FlowCopyPasteProcessor(FlowDesignerServices services)
        {
            _services = services;
        }

        public void OnCopyStarted(bool isCut)
        {
            // Intentionally left empty
        }

        public void OnCopied(DataObject original, DataProperty property, DataObject copy)
        {
            // The copy's UUID is generated from the original's, not copied from it.
            DataId.SetUuid(copy, DataId.GenerateUuid(original));
        }

        public void OnObjectsPasted(IList<DataObject> pastedObjects, bool comesFromSameDocument, bool alreadyPastedTheseObjects)
        {
            #region FixPositionError
            DataContract.NotNull(pastedObjects, "pastedObjects");
            var leftMostStep = GetFirstObject(pastedObjects);
            // The offsets start at zero, so a paste with no steps leaves every position unchanged.
            var globalXOffset = 0;
            var globalYOffset = 0;
            if (leftMostStep != null)
            {
                if (_services.ViewportServices.IsRectVisible(new Rect(leftMostStep.X, leftMostStep.Y, leftMostStep.Width, leftMostStep.Height)))
                {
                    // When the leftmost step is visible, the pasted steps move by (10,10) only if
                    // some step in the active flow has exactly the same X and Y.
                    if (_services.ActiveFlow.Items.OfType<Step>().Count(s => s.X == leftMostStep.X && s.Y == leftMostStep.Y) > 0)
                    {
                        globalXOffset = 10;
                        globalYOffset = 10;
                    }
                    else
                    {
                        globalXOffset = globalYOffset = 0;
                    }
                }
                else
                {
                    // Example: with the viewport center at (500,300) and the leftmost step at
                    // (1200,40), the offsets are (-700,260), which brings that step to (500,300).
                    // Another 10 is added to each offset if a step already sits exactly at the
                    // center.
                    globalXOffset = (int) _services.ViewportServices.ViewportCenter.X - leftMostStep.X;
                    globalYOffset = (int) _services.ViewportServices.ViewportCenter.Y - leftMostStep.Y;
                    if (_services.ActiveFlow.Items.OfType<Step>().Count(s => s.X == (int) _services.ViewportServices.ViewportCenter.X && s.Y == (int) _services.ViewportServices.ViewportCenter.Y) > 0)
                    {
                        globalXOffset += 10;
                        globalYOffset += 10;
                    }
                }
                // Only steps are moved; connectors get no offset here.
                foreach (var pastedObject in pastedObjects.OfType<Step>())
                {
                    pastedObject.X += globalXOffset;
                    pastedObject.Y += globalYOffset;
                }
            }
            #endregion

            #region fixConnectorsPasteBug
            // first, we need to remove the unnecesary connectors that do not contain direct references to its source or target.
            // We can't do it when we copy the objects, because we need the objects and its dependencies.

            var objectsToRemove = new List<DataObject>();
            foreach (var pastedObject in pastedObjects.OfType<Connector>())
            {
                CleanConnectors(pastedObject, pastedObjects);

                // if neither end of this connector was pasted and the same connection already exists, we delete it.
                if (!pastedObjects.Contains(pastedObject.Source) && !pastedObjects.Contains(pastedObject.Target))
                {
                    var connectorsLeft = pastedObject.Source.Connectors;
                    // A count above one means this source and target pair appears more than once
                    // among the source step's connectors.
                    if (connectorsLeft.Count(con => con.Source == pastedObject.Source && con.Target == pastedObject.Target) > 1)
                    {
                        objectsToRemove.Add(pastedObject);
                    }
                }
                // if this connector's source or target where not pasted and are not present in the document, we delete it.
                if ((!pastedObjects.Contains(pastedObject.Source) && !_services.ActiveFlow.Items.Contains(pastedObject.Source)) ||
                    (!pastedObjects.Contains(pastedObject.Target) && !_services.ActiveFlow.Items.Contains(pastedObject.Target)))
                {
                    objectsToRemove.Add(pastedObject);
                }
            }

            // Removal waits until after the loop because pastedObjects is being enumerated there.
            // Each object is deleted from the model and also removed from the caller's list.
            foreach (var obj in objectsToRemove)
            {
                // it will be better to remove the object and revert the delete, but that has problems with the environment services associated to the copy-paste flow
                ((FlowItem)obj).Delete();
                pastedObjects.Remove(obj);
            }
            #endregion
        }

        /// <summary>
        /// Returns the pasted step with the smallest left edge, or null when no steps were pasted.
        /// A step's left edge is its X when its bounds are auto in both height and width, and
        /// bounds.Left otherwise. On a tie the earlier step wins, because only a strictly smaller
        /// value replaces the current pick.
        /// </summary>
        private static Step GetFirstObject(IEnumerable<DataObject> pastedObjects)
        {
            Step firstStep = null;
            int minX = 0;
            
            foreach (var step in pastedObjects.OfType<Step>())
            {
                Prototypes.Model.Primitives.Bounds bounds = Panel.GetBounds(step);
                if (firstStep == null)
                {
                    firstStep = step;
                    minX = (bounds.AutoHeight && bounds.AutoWidth) ? step.X : bounds.Left;
                }
                else
                {
                    bounds = Panel.GetBounds(step);
                    if (bounds.AutoHeight && bounds.AutoWidth)
                    {
                        if (minX > step.X)
                        {
                            firstStep = step;
                            minX = step.X;
                        }
                    }
                    else if (minX > bounds.Left)
                    {
                        firstStep = step;
                        minX = bounds.Left;
                    }
                }
            }
            return firstStep;
        }

        /// <summary>
        /// For each endpoint of the connector that is in the active flow, the endpoint's other
        /// connectors are gathered if they are neither flow items nor pasted. They are deleted
        /// after both loops.
        /// </summary>
        private void CleanConnectors(Connector connector, IList<DataObject> pastedObjects)
        {
            var itemsToRemove = new List<FlowItem>();
            // source
            if (_services.ActiveFlow.Items.Contains(connector.Source))
            {
                foreach (var conn in connector.Source.Connectors)
                {
                    if (!_services.ActiveFlow.Items.Contains(conn) && conn != connector && !pastedObjects.Contains(conn))
                    {
                        itemsToRemove.Add(conn);
                    }
                }
            }
            // target
            if (_services.ActiveFlow.Items.Contains(connector.Target))
            {
                foreach (var conn in connector.Target.Connectors)
                {
                    if (!_services.ActiveFlow.Items.Contains(conn) && conn != connector && !pastedObjects.Contains(conn))
                    {
                        itemsToRemove.Add(conn);
                    }
                }
            }
            itemsToRemove.ForEach(f => f.Delete());
        }
    }
}
