/*
 * Lets the view designer edit a screen part instance in place as a root container. Editing is
 * aimed at the instance's EditableContent, while the instance itself is the object being edited
 * and supplies the container's name. Activate replaces any earlier notice with an info notice when
 * the user profile allows tips. The notice offers to open the source screen part, and its check
 * box can turn these tips off for good. Suspend removes the notice before the base class suspends.
 * SetEditMode marks the instance, its content and each content layer.
 */
using Infragistics.Prototypes.Documents.Views.Services.ControlContentsEditServices;
using Infragistics.Prototypes.Documents.Views.Services.Notices;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Exceptions;
using System.ComponentModel;
using System.Windows;
using IContainer = Infragistics.Prototypes.Model.Views.IContainer;


namespace Infragistics.Prototypes.Documents.Views.Services.Containers
{
    public class ScreenPartInstanceContainer : RootContainer
    {
        ScreenPartInstance _screenPartInstance;
        /// <summary>
        /// Notice shown by the latest Activate call, or null when none is shown; TryRemoveNotice
        /// clears it.
        /// </summary>
        IDesignerNotice _notice;

        public ScreenPartInstanceContainer(ScreenPartInstance screenPartInstance, ViewDesignerServices services)
            : base(services)
        {
            _screenPartInstance = screenPartInstance;
        }

        public override IContainer Container
        {
            get
            {
                return this.ScreenPartInstance.EditableContent;
            }
        }

        public override ViewElement EditingObject
        {
            get
            {
                return this.ScreenPartInstance;
            }
        }

        public override string ContainerDescription
        {
            get
            {
                return this.ScreenPartInstance.NameWithoutExtension;
            }
        }

        public override string SelectionTooltip
        {
            get
            {
                // When the instance has no resolved content, the tooltip names the referenced
                // template by its full name instead of giving the usual hint.
                if (this.ScreenPartInstance.Instance == null)
                {
                    return SR.ContainerScreenPartInstanceMissingTooltip(this.ScreenPartInstance.TemplateReference.FullName);
                }
                else
                {
                    return SR.ContainerScreenPartInstanceTooltip;
                }
            }
        }

        public override bool ShowDefaultContainerNotice
        {
            get
            {
                return false;
            }
        }

        ScreenPartInstance ScreenPartInstance
        {
            get
            {
                return this._screenPartInstance;
            }
        }

        public override bool CanAddElement(ViewElement elementToAdd)
        {
            // An element may be added only if the scene editor reports it as added in the current
            // key frame.
            return Services.SceneEditorServices.WasAddedInCurrentKeyFrame(elementToAdd);
        }

        public override bool CanRemoveElement(ViewElement elementToRemove)
        {
            // This container refuses every removal.
            return false;
        }

        public override void Activate(ControlContentsEditServices.ContainerEditSource editSource)
        {
            base.Activate(editSource);
            // Removing first keeps a repeated Activate from stacking a second notice on top of the
            // first.
            this.TryRemoveNotice();


            // The closure below captures this same profile object, so the dismiss callback changes
            // and saves the profile that was read here.
            Profile profile = Services.ProfileServices.GetProfile();
            if (profile.ShowScreenPartInstanceEditionTips)
            {
                this._notice = this.Services.ViewDesignerShellServices.AddNotice(SR.NoticeEditingScreenPartInstanceTitle,
                                                                                SR.NoticeEditingScreenPart_Hint,
                                                                                this.Container.Control,
                                                                                NoticeSeverity.Info,
                                                                                SR.ContainerEditionTipCheckBoxText,
                                                                                true,
                                                                                SR.NoticeEditingScreenPart_EditSourceScreenpart,
                                                                                null,
                                                                                () =>
                                                                                {
                                                                                    // Runs from the notice's action and opens the source
                                                                                    // screen part behind this instance.
                                                                                    Services.ScreenPartServices.EditSourceScreenPart(this.ScreenPartInstance);
                                                                                }, 
                                                                                 notice =>
                                                                                {
                                                                                    // A checked box means the tip should not appear
                                                                                    // again. The flag is cleared and the profile saved,
                                                                                    // so later activations skip the notice entirely.
                                                                                    if (notice.CheckBoxIsChecked)
                                                                                    {
                                                                                        profile.ShowScreenPartInstanceEditionTips = false;
                                                                                        Services.ProfileServices.SaveProfile();
                                                                                    }
                                                                                } );
            }
        }

        public override void AfterStateChanged()
        {
            base.AfterStateChanged();
            // Edit mode is set again after a state change, but only while the container is
            // editing.
            if (this.Editing)
            {
                SetEditMode(true);
            }
        }

        public override void Suspend(ControlContentsEditServices.ContainerEditSource editSource)
        {
            // The notice is removed before the base suspend runs, so no tip stays on screen for a
            // container that is no longer active.
            TryRemoveNotice();
            base.Suspend(editSource);
        }

        protected override void SetEditMode(bool editMode)
        {
            Content content = (Content)this.ScreenPartInstance.Instance;
            // Without resolved content nothing is marked, not even the instance itself.
            if (content == null)
            {
                return;
            }
            ContainerDesignMetadata.SetEditMode(this.ScreenPartInstance, editMode);
            ContainerDesignMetadata.SetEditMode(content, editMode);
            foreach (Layer layer in content.Layers)
            {
                // Every layer of the content gets the same flag as the instance and its content.
                ContainerDesignMetadata.SetEditMode(layer, editMode);
            }
        }

        private void TryRemoveNotice()
        {
            // With no notice shown this does nothing. Clearing the field afterwards turns a second
            // call into a no-op.
            if (this._notice != null)
            {
                this.Services.ViewDesignerShellServices.RemoveNotice(this._notice);
                this._notice = null;
            }
        }
    }
}
