/*
 * Raises BoundsChanged, with the tree node as sender, when the node's model changes a property of
 * type Bounds or, for an auto-sized model, when its view's size changes. Bind and Unbind check
 * _isBound, so repeated calls do nothing. Size tracking starts only once the model's bounds have
 * AutoWidth or AutoHeight and a view can be found, and each Bounds change retries that check.
 */
using System;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Services
{
    public class VisualBoundsNotifier
    {
        private readonly DataObjectTreeNode _node;
        private readonly IModelViewServices _services;
        /// <summary>
        /// View found for the model, kept across Unbind so a later Bind reuses it.
        /// </summary>
        private System.Windows.FrameworkElement _visual;
        private bool _registeredForSizeChanged;
        private bool _isBound;

        public event EventHandler BoundsChanged;

        public VisualBoundsNotifier(DataObjectTreeNode node, IModelViewServices services)
        {
            _node = node;
            _services = services;
        }

        public void Bind()
        {
            if (!_isBound)
            {
                _node.Model.PropertyChanged += ModelPropertyChanged;
                RegisterForSizeChangeIfAutosize();
                _isBound = true;
            }
        }

        public void Unbind()
        {
            if (_isBound)
            {
                _node.Model.PropertyChanged -= ModelPropertyChanged;
                if (_visual != null)
                {
                    _visual.SizeChanged -= VisualSizeChanged;
                }

                // Clearing the flag lets the next Bind subscribe to SizeChanged again.
                _registeredForSizeChanged = false;
                _isBound = false;
            }
        }

        private void RegisterForSizeChangeIfAutosize()
        {
            if (_registeredForSizeChanged)
            {
                return;
            }

            Bounds bnds = BoundsHelper.GetBounds(_node.Model, false);
            if (bnds == null)
            {
                return;
            }

            if (!bnds.AutoHeight && !bnds.AutoWidth)
            {
                return;
            }

            if (_visual == null)
            {
                // If no view exists yet, nothing is registered and the next Bounds change tries
                // again.
                _visual = _services.GetViewFor(_node.Model) as System.Windows.FrameworkElement;
            }

            if (_visual != null)
            {
                _visual.SizeChanged += VisualSizeChanged;
                _registeredForSizeChanged = true;
            }
        }

        private void VisualSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // The node is marked dirty before handlers run, so they already see it as dirty.
            _node.IsDirty = true;
            if (BoundsChanged != null)
            {
                BoundsChanged(_node, null);
            }
        }

        private void ModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (e.Property.Type.InstanceType != typeof(Bounds))
            {
                return;
            }

            // Registration comes first so a switch to autosize starts size tracking from this
            // change on.
            RegisterForSizeChangeIfAutosize();

            if (BoundsChanged != null)
            {
                BoundsChanged(_node, null);
            }
        }
    }
}
