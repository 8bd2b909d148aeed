/*
 * Scopes the view designer to editing the content of one template. The constructor passes the
 * template content and the two end-edit task types to the base RootContainer. Initialize saves the
 * selection, sub-selection, owner bounds and emptiness into a TemplateEditState, then enters edit
 * mode and turns the timeline off. Resume and Suspend bracket each active period by adding or
 * removing an info notice and by registering or clearing this container as current. Dispose leaves
 * edit mode and turns the timeline back on. Only elements whose nearest template is the edited one
 * can be selected.
 */
using System.Linq;
using System.Windows;
using Infragistics.Designers.Input;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class TemplateEditorRootContainer : RootContainer
    {
        private readonly ViewDesignerServices _services;
        private readonly Template _template;
        /// <summary>
        /// Null until Initialize runs, so EditedTemplate and TemplateEditBounds, which read it,
        /// need Initialize to have run first.
        /// </summary>
        private TemplateEditState _state;
        /// <summary>
        /// Info notice shown while resumed on a key frame other than the one editing started from.
        /// It is null otherwise and is removed on Suspend.
        /// </summary>
        private IDesignerNotice _notice;
        /// <summary>
        /// Key frame that was current when editing began; each Resume compares against it.
        /// </summary>
        private KeyFrame _originalKeyFrame;

        /// <summary>
        /// The base receives the template content as its root container, plus the task types that
        /// end editing on double-click and on Escape.
        /// </summary>
        public TemplateEditorRootContainer(Template template, ViewDesignerServices services)
            : base((IContainer)template.Content,
                typeof(EndTemplateEditTask), typeof(EscEndTemplateEditTask))
        {
            _services = services;
            _template = template;
            EditAtOrigin = true;
        }

        public TemplateEditState State
        {
            get { return _state; }
        }

        public Template EditedTemplate
        {
            get { return _state.EditedTemplate; }
        }

        public Rect TemplateEditBounds
        {
            get { return _state.TemplateEditBounds; }
        }

        public override void Initialize(ViewDesignerServices services, KeyFrame originalKeyFrame, bool isUndoRedo)
        {
            var templateTreeContainer = _template.Content as IContainer;
            // Content counts as empty when it exists but is not a container, or when it is a
            // container with no children. For example, a container with Count 0 gives true, while
            // a null Content makes both branches false.
            var templateContentIsEmpty = templateTreeContainer == null && _template.Content != null ||
                                         templateTreeContainer != null && templateTreeContainer.Count == 0;
            // ToArray copies the selection at entry, so selection changes made during editing
            // don't alter the saved state.
            _state = new TemplateEditState(_template,
                                           _services.SelectionServices.Selection.ToArray(),
                                           _services.SelectionServices.SubSelection,
                                           GetBounds(_template),
                                           templateContentIsEmpty);

            // The state is built first, so it is already set when the template editor services
            // receive this container.
            _services.TemplateEditorServices.EnterEdit(this);
            _services.ViewDesignerShellServices.IsTimelineEnabled = false;

            _originalKeyFrame = originalKeyFrame;

            base.Initialize(services, originalKeyFrame, isUndoRedo);
        }

        public override void Resume(ViewDesignerServices services, bool isUndoRedo)
        {
            base.Resume(services, isUndoRedo);

            // The notice appears only when editing began on a known key frame and the scene has
            // since moved to a different one.
            if (_originalKeyFrame != null && _originalKeyFrame != _services.SceneEditorServices.CurrentKeyFrame)
            {
                // The owner's design metadata supplies the control name that is inserted into the
                // warning text.
                var controlName = _template.TemplateOwner.GetDataType().GetMetadata<ControlDesignMetadata>(true).ControlName;

                _notice = _services.ViewDesignerShellServices.AddNotice(
                    NotificationArea.Surface,
                    SR.TemplateEditorEditTemplateWarningTitle,
                    SR.TemplateEditorEditTemplateWarningDescription(controlName),
                    _template.Content, NoticeSeverity.Info);
            }
            else
                _notice = null;

            // Suspend clears this registration, so the container is current only while resumed.
            _services.TemplateEditorServices.SetCurrentContainer(this);
        }

        public override void Suspend(ViewDesignerServices services, bool isUndoRedo)
        {
            if (_notice != null)
                _services.ViewDesignerShellServices.RemoveNotice(_notice);
            base.Suspend(services, isUndoRedo);
            _services.TemplateEditorServices.SetCurrentContainer(null);
        }

        public override void Dispose(ViewDesignerServices services, bool isUndoRedo)
        {
            // ExitEdit's second argument is false during undo/redo and true otherwise. Together
            // with the next line, this reverses what Initialize set up.
            _services.TemplateEditorServices.ExitEdit(this, !isUndoRedo);
            _services.ViewDesignerShellServices.IsTimelineEnabled = true;
            base.Dispose(services, isUndoRedo);
        }

        public override bool IsSelectable(ViewElement element)
        {
            // Elements inside a nested template, or outside any template, have a different or null
            // first Template ancestor and are excluded.
            return element.GetFirstAncestor<Template>() == EditedTemplate;
        }

        public override bool IsRightClickSelectable(ViewElement element)
        {
            return element.GetFirstAncestor<Template>() == EditedTemplate;
        }

       
        private Rect GetBounds(Template template)
        {
            // Only owners that are templated items controls get bounds; any other owner yields
            // Rect.Empty.
            var owner = template.TemplateOwner as ITemplatedItemsControl;

            if (owner != null)
            {
                var itemManager = _services.ControlDesignServices.GetDesignPeer<IItemManager>(owner.Control);

                if (itemManager != null)
                {
                    // The item panel bounds come from the item manager peer and are mapped from
                    // this container's root visual into model-view coordinates.
                    var transformation = _services.LayerServices
                        .ElementToModelViewTransformation(this.RootVisual());
                    return transformation.TransformBounds(itemManager.GetItemPanelBounds());
                }

                // With no item manager peer, the owning control's model bounds are used instead.
                return _services.TreeServices.GetModelBounds(owner.Control);
            }

            return Rect.Empty;
        }
    }
}
