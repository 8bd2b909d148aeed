/*
 * Caches, for each model, the vertical distance from the top of its rendered control to the
 * baseline of the control's single text element, for use by baseline snapping.
 * TryGetBaselineOffset reads the cache first. On a miss it resolves the model's visual and its
 * ICellManager design peer, measures a TextBlock or TextBox baseline, and stores the result.
 * Entries are dropped by NodeInvalidated when the model's tree node leaves the tree. Measured
 * offsets are also dropped when the node becomes dirty, so the next lookup measures again.
 */
namespace Infragistics.Prototypes.Documents.Views.Services.Alignment
{
    using DataObject = Infragistics.Models.Data.DataObject;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Controls.Design;
    using Infragistics.Prototypes.Documents.Services;

    public class ControlMetadataForAlignment
    {
        #region Fields

        private readonly ViewDesignerServices _services;

        /// <summary>
        /// Keyed by model. Holds the rounded pixel offset, or -1 when the model has a visual but no
        /// usable text element, so that failed lookups are not retried.
        /// </summary>
        private readonly Dictionary<DataObject, int> _nodes;

        #endregion

        #region Constructors

        public ControlMetadataForAlignment(ViewDesignerServices services)
        {
            this._services = services;
            this._nodes = new Dictionary<DataObject, int>();
        }

        #endregion

        #region Methods

        #region Internal

        public bool TryGetBaselineOffset(DataObject model, out int offset)
        {
            // A cached -1 means "no baseline" and reports failure without touching the visual tree
            // again.
            if (this._nodes.TryGetValue(model, out offset))
            {
                if (offset < 0) return false;
                return true;
            }

            // When the model has no FrameworkElement visual yet, nothing is cached, so a later
            // call tries again once it is rendered.
            var modelElement = this._services.ToVisual(model) as FrameworkElement;
            if (modelElement != null)
            {
                var cellManager = this._services.ControlDesignServices.GetDesignPeer<ICellManager>(model);
                if (cellManager != null)
                {
                    var element = cellManager.GetSingleTextElement();
                    if (element != null)
                    {
                        var textBlock = element as TextBlock;
                        if (textBlock != null)
                        {
                            offset = this.ProcessOffset(model, modelElement, textBlock.BaselineOffset, textBlock);
                            return true;
                        }
                        var textBox = element as TextBox;
                        if (textBox != null)
                        {
                            offset = this.ProcessOffset(model, modelElement, textBox.BaselineOffset, textBox);
                            return true;
                        }
                    }
                }
                // Negative entries subscribe only to removal, not to BecameDirty, so a control
                // that later gains a text element keeps reporting no baseline until its node is
                // removed.
                this._nodes.Add(model, -1);
                this.SubscribeToNodeRemoval(model, false);
            }
            return false;
        }

        #endregion

        #region Private

        private int ProcessOffset(DataObject model, UIElement modelVisual, double internalTextOffset, UIElement internalTextElement)
        {
            // Maps the text element's origin into the model visual's coordinates and adds the
            // text's own baseline offset. For example, text at y 4.3 with baseline 11.4 gives
            // 15.7, which rounds to 16.
            var transformed = internalTextElement.TransformToVisual(modelVisual).Transform(new Point(0, 0));
            int moveByY = (int)Math.Round(transformed.Y + internalTextOffset);
            this._nodes.Add(model, moveByY);
            this.SubscribeToNodeRemoval(model, true);
            return moveByY;
        }

        private void SubscribeToNodeRemoval(DataObject model, bool alsoToInvalidates)
        {
            // When the model has no tree node, no handler is attached and the entry stays cached.
            var node = this._services.TreeServices.Tree.Find(model);
            if (node == null) return;
            node.RemovedFromTree += NodeInvalidated;
            if (alsoToInvalidates) node.BecameDirty += NodeInvalidated;
            
        }

        private void NodeInvalidated(object sender, EventArgs e)
        {
            var node = (DataObjectTreeNode)sender;
            // Removing both handlers is harmless even when only RemovedFromTree was attached,
            // because detaching a handler that was never added does nothing.
            this._nodes.Remove(node.Model);
            node.BecameDirty -= NodeInvalidated;
            node.RemovedFromTree -= NodeInvalidated;
        }

        #endregion

        #endregion
    }
}
