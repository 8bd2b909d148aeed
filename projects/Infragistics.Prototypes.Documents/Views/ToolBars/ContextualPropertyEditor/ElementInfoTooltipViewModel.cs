/*
 * Supplies tooltip text for a designer element: its label, its type name, its size, and its
 * position relative to its parent. The element's node is looked up in the services' tree on every
 * read, so each text reflects the current layout. Bind subscribes to tree bounds changes and to
 * the element's property changes, and Unbind removes both subscriptions. The position text is
 * cached until the element's own node changes bounds; at that point the cache is cleared and the
 * three size and position properties are raised again, while a name change raises ControlName.
 */
using System;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public class ElementInfoTooltipViewModel : ViewModelBase
    {
        private readonly ViewDesignerServices _services;
        private readonly DataObject _control;
        private string _positionDescription;


        public ElementInfoTooltipViewModel( ViewDesignerServices services, DataObject control)
        {
            _services = services;
            _control = control;
        }


        

        public DataObject Control
        {
            get { return _control; }
        }


        public string ControlName
        {
            // The stored object is cast to ViewElement, so a DataObject of any other type throws
            // InvalidCastException here.
            get { return ViewElementModel.ControlLabel.Get((ViewElement)_control); }
        }


        public string ControlType
        {
            get { return _control.GetDataType().Name; }
        }

        public string TypeDisplayName
        {
            get { return ViewElementModel.GetTypeDisplayName((ViewElement)_control); }
        }


        public string SizeDescription
        {
            get
            {
                // Returns an empty string when the element has no node in the tree; otherwise SR
                // formats the node's current width and height.
                return NodeInVisualTree == null
                           ? string.Empty
                           : SR.TooltipWidthAndHeight(NodeInVisualTree.Bounds.Width, NodeInVisualTree.Bounds.Height);
            }
        }


        public string SizeEditorSizeDescription
        {
            get
            {
                string baseMessage = SR.CtxPanelSizeTooltip;
                // Without a node, only the general size hint is returned, without the current
                // dimensions.
                if (NodeInVisualTree == null)
                    return baseMessage;

                return baseMessage + SR.CtxPanelCurrentSizeTooltip(NodeInVisualTree.Bounds.Width, NodeInVisualTree.Bounds.Height);
            }
        }


        public string PositionDescription
        {
            get
            {
                // An empty result is cached as well, because it is not null; it stays until
                // OnNodeBoundsChanged resets the field.
                if (_positionDescription == null)
                    _positionDescription = GetPositionDescription();

                return _positionDescription;
            }
        }

        private ViewDesignerServices Services
        {
            get { return _services; }
        }

        private DataObjectTreeNode NodeInVisualTree
        {
            // The node is looked up again on every access, not stored.
            get { return Services.Tree.Find(Control); }
        }

        protected override void OnBind()
        {
            base.OnBind();

            _services.Tree.NodeBoundsChanged += OnNodeBoundsChanged;

            _control.PropertyChanged += ControlPropertyChanged;
        }

        protected override void OnUnbind()
        {
            _services.Tree.NodeBoundsChanged -= OnNodeBoundsChanged;

            _control.PropertyChanged -= ControlPropertyChanged;

            base.OnUnbind();
        }

        private void ControlPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (e.Property == ViewElement.NameProperty)
            {
                RaisePropertyChanged("ControlName");
            }
        }


        private string GetPositionDescription()
        {
            DataObjectTreeNode nodeInVisualTree = NodeInVisualTree;

            // The offset needs both the element and its parent to have a live visual; if either is
            // missing, the result is empty.
            if (nodeInVisualTree == null || nodeInVisualTree.Visual == null
                || nodeInVisualTree.Parent == null || nodeInVisualTree.Parent.Visual == null)
            {
                return string.Empty;
            }

            var parentView = nodeInVisualTree.Parent.Model as ViewElement;
            if (parentView == null)
                return string.Empty;

            try
            {
                // Mapping the element's origin into the parent's coordinates gives its top-left
                // offset; an element 20 right and 10 down yields X 20 and Y 10, which are passed
                // to SR as Y first, then the parent label, then X. Any exception from the
                // transform gives an empty result.
                Point temp = ((UIElement)nodeInVisualTree.Visual).TransformToVisual((UIElement)nodeInVisualTree.Parent.Visual)
                     .Transform(new Point(0, 0));

                string parentInfo = ViewElementModel.ControlLabel.Get(parentView);

                // The result is also written to the cache here, in addition to the assignment in
                // PositionDescription.
                _positionDescription = SR.TooltipPositionDescription(temp.Y, parentInfo, temp.X);
                return _positionDescription;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }


        private void OnNodeBoundsChanged(object sender, NodeBoundsChangedEventArgs e)
        {
            // Bounds changes of other nodes are ignored; only this element's node clears the
            // cache.
            if (e.Node.Model == _control)
            {
                _positionDescription = null;
                RaisePropertyChanged("PositionDescription");
                RaisePropertyChanged("SizeDescription");
                RaisePropertyChanged("SizeEditorSizeDescription");
            }
        }
    }
}
