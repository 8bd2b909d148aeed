/*
 * Edit-mode root for an items control's item template. Initialize snapshots the selection, the
 * sub-selection and the item panel bounds into a TemplateEditState, then enters template editing
 * before the base runs; Dispose exits template editing before the base. Activate clears the
 * selection and may show a tip notice, which Suspend and the next activation remove. Container
 * works only when the template content is a ListItemContent. No elements can be added or removed
 * at this level.
 */
using System;
using System.Linq;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Services.Notices;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Controls;
using Template = Infragistics.Prototypes.Model.Views.Template;

namespace Infragistics.Prototypes.Documents.Views.Services.ControlContentsEditServices
{
    public class TemplateEditorRootContainer : RootContainer
    {
        private readonly ViewDesignerServices _services;
        private readonly Template _template;
        private TemplateEditState _state;
        private IDesignerNotice _notice;

        public TemplateEditorRootContainer(Template template, ViewDesignerServices services)
            : base(services)
        {
            _services = services;
            _template = template;
            EditAtOrigin = true;
        }

        /// <summary>
        /// Throws InvalidCastException when the template content is not a ListItemContent.
        /// </summary>
        public override IContainer Container { get { return ((ListItemContent)_template.Content).Content; } }
        public override ViewElement EditingObject { get { return _template; } }

        /// <summary>
        /// Null until Initialize runs, so EditedTemplate and TemplateEditBounds throw
        /// NullReferenceException if read earlier.
        /// </summary>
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
        
        //The notice is shown by our code in the Activate method. The user would see two notices stacked when first entering editing mode.
        public override bool ShowDefaultContainerNotice { get { return false; } }

        public override bool CanAddElement(ViewElement elementToAdd)
        {
            return false;
        }

        public override bool CanRemoveElement(ViewElement elementToRemove)
        {
            return false;
        }

        public override void Initialize(KeyFrame originalKeyFrame, ContainerEditSource containerEditSource)
        {
            var container = _template.Content as IContainer;
            // && binds tighter than ||, so there are two cases: content that is present but not an
            // IContainer, or a container with zero children. Null content does not count as new.
            var isNewTemplate = container == null && _template.Content != null || container != null && container.Count == 0;
            // ToArray copies the selection, so later selection changes leave the snapshot
            // unchanged.
            _state = new TemplateEditState(_template, _services.SelectionServices.Selection.ToArray(), _services.SelectionServices.SubSelection, GetBounds(_template), isNewTemplate);

            // The state already exists when EnterEdit receives this object.
            _services.TemplateEditorServices.EnterEdit(this);

            base.Initialize(originalKeyFrame, containerEditSource);
        }

        public override void Activate(ContainerEditSource editSource)
        {
            base.Activate(editSource);

            var template = EditedTemplate;
            // The owner type's control name is inserted into the notice description.
            var controlName = template.TemplateOwner.GetDataType().GetMetadata<ControlDesignMetadata>(true).ControlName;

            // Any earlier notice is removed first, so repeated activations never stack two
            // notices.
            TryRemoveNotice();
            _services.SelectionServices.UnselectAll();
            _services.SelectionServices.ClearSubSelection();

            var profile = _services.ProfileServices.GetProfile();
            // The tip appears only while the profile flag is on. If its callback runs with the
            // check box ticked, the flag is turned off, the profile is saved and focus returns to
            // the design surface, so later activations skip the tip.
            if (profile.ShowItemTemplateEditionTips)
            {
                _notice = _services.ViewDesignerShellServices.AddNotice(
                    SR.TemplateEditorEditTemplateWarningTitle,
                        SR.TemplateEditorEditTemplateWarningDescription(controlName),
                        template.Content,
                        NoticeSeverity.Info,
                        SR.ItemTemplateEditionTipCheckBoxText,
                        true,
                        null,
                        null,
                        null,
                        notice =>
                        {
                            if (notice.CheckBoxIsChecked)
                            {
                                profile.ShowItemTemplateEditionTips = false;
                                _services.ProfileServices.SaveProfile(null);
                                _services.FocusDesignSurface();
                            }
                        },
                        true,
                        null);
            }
        }

        public override void Suspend(ContainerEditSource containerEditSource)
        {
            // The notice is removed before the base suspends, so it does not stay visible while
            // editing is suspended.
            TryRemoveNotice();
            base.Suspend(containerEditSource);
        }

        public override void Dispose(ContainerEditSource containerEditSource)
        {
            _services.TemplateEditorServices.ExitEdit(this, containerEditSource);
            base.Dispose(containerEditSource);
        }

        public override bool EndEditAfterStateChange()
        {
            return false;
        }

        /// <summary>
        /// Each part is switched only when present. The template owner also receives the separate
        /// template edit-mode flag, so both flags change together.
        /// </summary>
        protected override void SetEditMode(bool editMode)
        {
            if (_template != null)
            {
                if (_template.Content != null)
                {
                    ContainerDesignMetadata.SetEditMode(_template.Content, editMode);
                }

                if (_template.OwnerLayer != null)
                {
                    ContainerDesignMetadata.SetEditMode(_template.OwnerLayer, editMode);
                }

                if (_template.TemplateOwner != null)
                {
                    ContainerDesignMetadata.SetEditMode(_template.TemplateOwner, editMode);
                    ListDesignMetadata.SetTemplateEditMode(_template.TemplateOwner, editMode);
                }
            }
        }

        /// <summary>
        /// For a templated items control with an IItemManager design peer, the item panel bounds
        /// are transformed from the root visual into model-view coordinates. If that throws
        /// ArgumentException, layout is forced and the transform is tried once more. A second
        /// failure, or a missing peer, falls back to the control's model bounds. Any other owner
        /// gives Rect.Empty.
        /// </summary>
        private Rect GetBounds(Template template)
        {
            var templatedItemsControl = template.TemplateOwner as ITemplatedItemsControl;
            if (templatedItemsControl != null)
            {
                var itemManager = _services.ControlDesignServices.GetDesignPeer<IItemManager>(templatedItemsControl.Control);
                if (itemManager != null)
                {
                    try
                    {
                        return _services.LayerServices.ElementToModelViewTransformation(UIElementExtensions.RootVisual).TransformBounds(itemManager.GetItemPanelBounds());
                    }
                    catch (ArgumentException)
                    {
                        // Force a visual layout update.
                        _services.ModelTargetRootVisual.UpdateLayout();

                        // Try again.
                        try
                        {
                            return _services.LayerServices.ElementToModelViewTransformation(UIElementExtensions.RootVisual).TransformBounds(itemManager.GetItemPanelBounds());
                        }
                        catch(ArgumentException)
                        {
                            return _services.TreeServices.GetModelBounds(templatedItemsControl.Control);
                        }
                    }
                }
                else
                {
                    return _services.TreeServices.GetModelBounds(templatedItemsControl.Control);
                }
            }

            return Rect.Empty;
        }

        /// <summary>
        /// Clearing the field makes repeat calls do nothing.
        /// </summary>
        private void TryRemoveNotice()
        {
            if (_notice != null)
            {
                _services.ViewDesignerShellServices.RemoveNotice(_notice);
                _notice = null;
            }
        }
    }

    /// <summary>
    /// Read-only snapshot of the edited template, plus the selection, sub-selection and bounds
    /// captured when editing began and whether the template counted as new.
    /// </summary>
    public class TemplateEditState
    {
        private readonly Model.Views.Template _editedTemplate;
        private readonly DataObject[] _originalSelection;
        private readonly DataObject _originalSubSelection;
        private readonly bool _isNewTemplate;
        private readonly Rect _templateEditBounds;

        public TemplateEditState(Model.Views.Template editedTemplate, DataObject[] originalSelection, DataObject originalSubSelection, Rect templateEditBounds, bool isNewTemplate)
        {
            _editedTemplate = editedTemplate;
            _originalSelection = originalSelection;
            _originalSubSelection = originalSubSelection;
            _templateEditBounds = templateEditBounds;
            _isNewTemplate = isNewTemplate;
        }

        public Model.Views.Template EditedTemplate
        {
            get { return _editedTemplate; }
        }

        public DataObject[] OriginalSelection
        {
            get { return _originalSelection; }
        }

        public DataObject OriginalSubSelection
        {
            get { return _originalSubSelection; }
        }

        public Rect TemplateEditBounds
        {
            get { return _templateEditBounds; }
        }

        public bool IsNewTemplate
        {
            get { return _isNewTemplate; }
        }
    }
}
