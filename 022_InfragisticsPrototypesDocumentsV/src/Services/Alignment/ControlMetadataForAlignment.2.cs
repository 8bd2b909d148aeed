/*
 * Works out how far down a model's control the baseline of its single text element sits, and
 * caches that whole-pixel offset for each model. TryGetBaselineOffset answers from the cache
 * first. Otherwise it asks the designer services for the model's visual and text peer, and
 * ProcessOffset computes and stores the offset. NodeInvalidated drops a cache entry when the
 * model's tree node is removed, or, for computed offsets, when it becomes dirty, so the next query
 * recomputes it.
 */
using System;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Models.Data;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Views.Services.Alignment
{
    public class ControlMetadataForAlignment
    {
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Per-model cache: a non-negative value is a computed baseline offset, and -1 records that
        /// the model has no TextBlock or TextBox to measure.
        /// </summary>
        private readonly Dictionary<DataObject, int> _nodes;

        public ControlMetadataForAlignment(ViewDesignerServices services)
        {
            _services = services;
            _nodes = new Dictionary<DataObject, int>();
        }

        public bool TryGetBaselineOffset(DataObject model, out int offset)
        {
            // A cached -1 answers false without probing the visual tree again.
            if (_nodes.TryGetValue(model, out offset))
            {
                if (offset < 0)
                    return false;

                return true;
            }

            var element = _services.ToVisual(model) as FrameworkElement;
            if (element != null)
            {
                var elementText = _services.ControlDesignServices.GetDesignPeer<ICellManager>(model);
                if (elementText != null)
                {
                    var textObject = elementText.GetSingleTextElement();
                    if (textObject != null)
                    {
                        TextBlock block = textObject as TextBlock;
                        if (block != null)
                        {
                            offset = ProcessOffset(model, element, block.BaselineOffset, block);
                            return true;
                        }
                        
                        TextBox textbox = textObject as TextBox;
                        if (textbox != null)
                        {
                            offset = ProcessOffset(model, element, textbox.BaselineOffset, textbox);
                            return true;
                        }
                    }
                }
                // Reached only when a visual exists but no TextBlock or TextBox was found; a model
                // with no visual is not cached and is probed again on every call.
                _nodes.Add(model, -1);
                // A cached failure is cleared only when the node leaves the tree, not when it
                // becomes dirty.
                SubscribeToNodeRemoval(model, false);
            }

            return false;
        }

        private void NodeInvalidated(object sender, EventArgs e)
        {
            var node = (DataObjectTreeNode)sender;
            _nodes.Remove(node.Model);
            node.BecameDirty -= NodeInvalidated;
            node.RemovedFromTree -= NodeInvalidated;
        }

        private int ProcessOffset(DataObject model, UIElement modelVisual, double internalTextOffset, UIElement internalTextElement)
        {
            // This is the text element's top-left corner inside the control's visual. For example,
            // text at Y 4.3 with a baseline of 11.4 gives 15.7, which rounds to 16.
            Point absOffset = internalTextElement.TransformToVisual(modelVisual)
                                                 .Transform(new Point(0, 0));

            int offset = (int)Math.Round(absOffset.Y + internalTextOffset);
            _nodes.Add(model, offset);
            SubscribeToNodeRemoval(model, true);
            return offset;
        }

        private void SubscribeToNodeRemoval(DataObject model, bool alsoToInvalidates)
        {
            var node = _services.TreeServices.Tree.Find(model);
            if (node == null)
                return;

            node.RemovedFromTree += NodeInvalidated;
            if (alsoToInvalidates)
                node.BecameDirty += NodeInvalidated;
        }
    }
}
