/*
 * Supplies the tooltip texts for one designer data object: its label, type, size and position.
 * Assigning Control finds its tree node, attaches a VisualBoundsNotifier and raises change
 * notifications for all five text properties. Later bound changes are posted to the dispatcher and
 * refresh the size and position texts. Services must be set before Control, because the setter
 * searches Services.Tree.
 */
using System;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public class ElementInfoTooltipViewModel : ViewModelBase
    {
        private DataObject _control;
        private VisualBoundsNotifier _boundsNotifier;
        private ViewDesignerServices _services;
        private DataObjectTreeNode _nodeInVisualTree;

        public ViewDesignerServices Services 
        {
            get { return _services; }
            // Detaches from the old services before attaching to the new ones, so replacing or
            // clearing Services leaves no handler on the old tree and never subscribes twice.
            set
            {
                if (_services != null)
                    _services.TreeServices.NodeAdded -= TreeServicesNodeAdded;
                _services = value;
                if(_services != null)
                    _services.TreeServices.NodeAdded += TreeServicesNodeAdded;
            }
        }

        public DataObject Control
        {
            get { return _control; }
            set
            {
                if (_control == value) return;
                // The old notifier is unbound first so it stops reporting bounds for the previous
                // control.
                if (_boundsNotifier != null)
                    _boundsNotifier.Unbind();

                _control = value;
                var node = Services.Tree.Find(_control);
                // A control not yet in the tree gets no notifier; TreeServicesNodeAdded refreshes
                // its position once its node appears.
                if (node != null)
                {
                    _boundsNotifier = new VisualBoundsNotifier(node, Services.ModelViewServices);
                    _boundsNotifier.BoundsChanged += BoundsNotifierBoundsChanged;
                    _boundsNotifier.Bind();
                }

                RaisePropertyChanged("ControlName");
                RaisePropertyChanged("ControlType");
                RaisePropertyChanged("SizeDescription");
                RaisePropertyChanged("PositionDescription");
                RaisePropertyChanged("SizeEditorSizeDescription");
            }
        }

        public string ControlName
        {
            get { return ViewElementModel.ControlLabel.Get((ViewElement)_control); }
        }

        public string ControlType
        {
            get { return _control.GetDataType().Name; }
        }

        public string SizeDescription
        {
            get
            {
                // Empty while the control has no tree node; otherwise both dimensions of the
                // node's bounds, formatted by the resource helper.
                if (NodeInVisualTree == null) return string.Empty;
                var value = NodeInVisualTree.Bounds;
                return SR.TooltipWidthAndHeight(value.Width, NodeInVisualTree.Bounds.Height);
            }
        }

        public string SizeEditorSizeDescription
        {
            get
            {
                // Without a node only the fixed size hint is shown; with one, the current width
                // and height are appended to it.
                if (NodeInVisualTree == null)
                    return SR.CtxPanelSizeTooltip;
                return SR.CtxPanelSizeTooltip + SR.CtxPanelCurrentSizeTooltip(NodeInVisualTree.Bounds.Width, NodeInVisualTree.Bounds.Height);
            }
        }

        public string PositionDescription
        {
            get
            {
                // Empty when there is no node, the node is a root, or no visual or bounds exist; a
                // parent node without a model still gives a top-left text, otherwise the parent's
                // type name is included.
                if (NodeInVisualTree == null || NodeInVisualTree.Parent == null) return string.Empty;
                var parentModel = NodeInVisualTree.Parent.Model;
                var visual = Services.ToVisual(Control);
                if (visual == null) return string.Empty;
                var bounds = Container.GetBounds(visual);

                if (bounds == null) return string.Empty;

                if (parentModel == null)
                    return SR.TooltipPositionDescriptionWithoutParent(bounds.Top, bounds.Left);
                return SR.TooltipPositionDescription(bounds.Top, parentModel.GetDataType().Name, bounds.Left);
            }
        }

        private DataObjectTreeNode NodeInVisualTree
        {
            get
            {
                // Reuses the cached node only while it still belongs to the current Control;
                // otherwise searches again and caches the result, which may be null.
                if (_nodeInVisualTree != null && _nodeInVisualTree.Model == Control)
                    return _nodeInVisualTree;
                return _nodeInVisualTree = Services.Tree.Find(Control);
            }
        }

        /// <summary>
        /// The notifier is unbound before the base unbind, and OnBind rebinds it after the base
        /// bind, so bounds updates arrive only while this model is bound.
        /// </summary>
        protected override void OnUnbind()
        {
            if (_boundsNotifier != null)
                _boundsNotifier.Unbind();
            base.OnUnbind();
        }

        protected override void OnBind()
        {
            base.OnBind();
            if (_boundsNotifier != null)
                _boundsNotifier.Bind();
        }

        private void TreeServicesNodeAdded(object sender, NodeEventArgs e)
        {
            // The position text needs the node's parent, so it is refreshed when the current
            // control's node is added.
            if (e.Node.Model == Control)
                RaisePropertyChanged("PositionDescription");
        }

        private void BoundsNotifierBoundsChanged(object sender, EventArgs e)
        {
            // Runs later on the UI dispatcher; by then the control may have left the tree, in
            // which case nothing is raised.
            Deployment.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Services.Tree.Find(Control) == null) return;
                RaisePropertyChanged("PositionDescription");
                RaisePropertyChanged("SizeDescription");
                RaisePropertyChanged("SizeEditorSizeDescription");
            }));
        }
    }
}
