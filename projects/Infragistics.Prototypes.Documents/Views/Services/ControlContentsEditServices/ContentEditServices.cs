/*
 * Keeps a content-padding value on each editable container in the designed view matched to where
 * its inner content sits, and clears fixed content sizes that the content has outgrown. Initialize
 * hooks two visual-tree events and the edited-state event, and Dispose unhooks the same three, so
 * the two calls must be paired. A container entering the visual tree is registered with the change
 * notifier with this object as its reporter, which makes UpdateRelativeProperties run when that
 * container changes. A container leaving the tree is unregistered. A change of edited state
 * recomputes padding for every container in the current view at once.
 */
using System;
using System.Linq;
using System.Windows;
using Infragistics.Designers;
using Infragistics.Designers.Layers;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Primitives;
using Thickness = System.Windows.Thickness;

namespace Infragistics.Prototypes.Documents.Views.Services.ControlContentsEditServices
{
    public class ContentEditServices : IReportableElement
    {
        private readonly ViewDesignerServices _services;

        public ContentEditServices(ViewDesignerServices services)
        {
            _services = services;
        }

        public void Initialize()
        {
            _services.ModelViewServices.ModelAddedToVisualTree += ModelAdded;
            _services.ModelViewServices.ModelRemovedFromVisualTree += ModelRemoved;
            _services.SceneEditorServices.EditedStateChanged += EditedStateChanged;
        }

        /// <summary>
        /// Width and height are chosen separately. A size set on the container through Viewbox
        /// wins; otherwise the content's tree bounds are used, clamped at zero, so empty bounds
        /// (Rect.Empty has negative-infinity width and height) give 0. For example, a fixed width
        /// of 120 with no fixed height, over content 80 tall, gives (0, 0, 120, 80).
        /// </summary>
        public Rect GetContentBounds(ViewElement content)
        {
            var container = content.ParentElement;
            var contentWidth = !double.IsNaN(Viewbox.GetContentWidth(container))
                ? Viewbox.GetContentWidth(container)
                : Math.Max(0, _services.Tree.GetBounds(content).Width);

            var contentHeight = !double.IsNaN(Viewbox.GetContentHeight(container))
                ? Viewbox.GetContentHeight(container)
                : Math.Max(0, _services.Tree.GetBounds(content).Height);

            return new Rect(0, 0, contentWidth, contentHeight);
        }

        public void Dispose()
        {
            _services.ModelViewServices.ModelAddedToVisualTree -= ModelAdded;
            _services.ModelViewServices.ModelRemovedFromVisualTree -= ModelRemoved;
            _services.SceneEditorServices.EditedStateChanged -= EditedStateChanged;
        }

        void IReportableElement.ElementUnloaded(DataObject model, FrameworkElement visual)
        {
        }

        /// <summary>
        /// Padding is recorded from the current bounds before any fixed content size that no longer
        /// fits is cleared. A container with no editable content is skipped.
        /// </summary>
        void IReportableElement.UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            var editableContainer = model as IEditableContainer;
            if (editableContainer == null || editableContainer.EditableContent == null)
            {
                return;
            }

            UpdateModel(editableContainer);
            UpdateContentSizeAfterPropertyChanged(editableContainer);
        }

        private void EditedStateChanged(object sender, SceneEditorEventArgs e)
        {
            InitializeControls();
        }

        private void InitializeControls()
        {
            var editableContainerControls = _services.SceneEditorServices.CurrentView
                                                .GetObjects()
                                                .OfType<IEditableContainer>();

            // Only containers whose editable content is set are updated, matching the check in
            // UpdateRelativeProperties.
            foreach (var control in editableContainerControls)
            {
                if (control.EditableContent != null)
                {
                    UpdateModel(control);
                }
            }
        }

        private void ModelAdded(object sender, RenderedViewEventArgs e)
        {
            var editableContainer = e.DataObject as IEditableContainer;

            if (editableContainer != null)
            {
                _services.NotifyChangesServices.RegisterElement(e.DataObject, this);
            }
        }

        private void ModelRemoved(object sender, RenderedViewEventArgs e)
        {
            var editableContainer = e.DataObject as IEditableContainer;

            if (editableContainer != null)
            {
                _services.NotifyChangesServices.UnregisterElement(e.DataObject, this);
            }
        }

        /// <summary>
        /// NaN means no fixed size, so if both dimensions are unset nothing happens. Because any
        /// comparison with NaN is false, an unset dimension is never reset. Example: a fixed size
        /// of 100 by 50 with content 120 by 40 clears only the width, inside the named transaction.
        /// Content 90 by 40 returns early.
        /// </summary>
        private void UpdateContentSizeAfterPropertyChanged(IEditableContainer editableContainer)
        {
            var control = editableContainer.Owner;
            var parentWidth = Viewbox.GetContentWidth(control);
            var parentHeight = Viewbox.GetContentHeight(control);
           
            if (double.IsNaN(parentWidth) && double.IsNaN(parentHeight))
            {
                return;
            }

            var contentBounds = _services.Tree.GetBounds(editableContainer.EditableContent.Control);

            if ((contentBounds.Width < parentWidth || double.IsNaN(parentWidth)) &&
                (contentBounds.Height < parentHeight || double.IsNaN(parentHeight)))
            {
                return;
            }

            Action updateContent = () =>
            {
                if (contentBounds.Width > parentWidth)
                {
                    Viewbox.SetContentWidth(control, double.NaN);
                }

                if (contentBounds.Height > parentHeight)
                {
                    Viewbox.SetContentHeight(control, double.NaN);
                }
            };

            _services.ExecuteInsideTransaction("Adjust content size", updateContent);
        }

        /// <summary>
        /// The gap from each content edge to the matching control edge becomes the padding: left
        /// and top are content minus control, and right and bottom are control minus content. For
        /// an ItemBase owner, the parent control is measured instead. Example: control
        /// (0,0,200,100) and content (10,20,180,60) give 10, 20, 10, 20.
        /// </summary>
        private void UpdateModel(IEditableContainer editableContainer)
        {
            var control = editableContainer.Owner;
            var controlItemBase = control as Model.Views.Controls.ItemBase;
            var controlBounds = _services.ModelViewServices.GetBounds(controlItemBase != null ? controlItemBase.ParentControl : control);
            var contentBounds = _services.ModelViewServices.GetBounds(editableContainer.EditableContent.Control);
            Thickness contentPadding;

            // Content with empty bounds gets zero padding rather than values computed from
            // infinite edges.
            if (contentBounds == Rect.Empty)
            {
                contentPadding = new Thickness();
            }
            else
            {
                contentPadding = new Thickness(contentBounds.Left - controlBounds.Left,
                                               contentBounds.Top - controlBounds.Top,
                                               controlBounds.Right - contentBounds.Right,
                                               controlBounds.Bottom - contentBounds.Bottom);
            }

            ContainerDesignMetadata.SetContentPadding(control, contentPadding);
        }
    }
}
