/*
 * Base state for editing a control's contents in place. Initialize turns edit mode on and restores
 * any remembered selection. Dispose turns edit mode off and remembers the selection so that a
 * later Resume can restore it. Activate can show a dismissible tip, which Suspend removes.
 * Subclasses supply Container and EditingObject and override SetEditMode, the notice flag and the
 * edit rules.
 */
namespace Infragistics.Prototypes.Documents.Views.Services
{
    using SR = Infragistics.Prototypes.Documents.Views.SR;
    using System.Collections.Generic;
    using System.Linq;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.Interactions;

    /// <summary>
    /// Represents the state of editing the current control.
    /// </summary>
    public abstract partial class RootContainer : IRootContainer
    {
        #region Fields

        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Snapshot of the selection taken by Suspend. Used by Resume when no sub-selection was
        /// stored.
        /// </summary>
        private IList<DataObject> _selection;
        private DataObject _subSelection;
        private bool _editing;
        /// <summary>
        /// The tip currently shown by Activate, or null. Kept so that it can be removed later.
        /// </summary>
        private IDesignerNotice _notice;

        #endregion // Fields

        #region Constructors

        protected RootContainer(ViewDesignerServices services)
        {
            DataContract.NotNull(services, "services");
            this._services = services;

            this.RememberSelection = true;
            this.EditAtOrigin = false;
        }

        #endregion // Constructors

        #region Properties

        #region Public Properties

        #region IContainerDesignClient Members

        public bool RememberSelection { get; set; }

        public bool EditAtOrigin { get; set; }

        public virtual bool DisplaysInBreadcrumb
        {
            get
            {
                return true;
            }
        }

        public abstract IContainer Container { get; }

        public abstract ViewElement EditingObject { get; }

        public virtual string SelectionTooltip
        {
            get
            {
                return SR.DoubleClickToEditContent;
            }
        }

        public virtual string ContainerDescription
        {
            get { return SR.Container; }
        }

        public virtual bool ShowDefaultContainerNotice
        {
            get { return true; }
        }

        #endregion // IContainerDesignClient Members

        #endregion // Public Properties

        #region Protected

        protected bool Editing
        {
            get { return this._editing; }
        }

        protected ViewDesignerServices Services
        {
            get { return this._services; }
        }
        #endregion

        #endregion // Properties

        #region Methods

        #region Public Methods

        #region IRootContainer Members

        public virtual void AfterStateChanged()
        {
            // Reapplies edit mode after a state change, but only while Editing is true.
            if (this.Editing)
            {
                this.SetEditMode(true);
            }
        }

        public virtual bool CanEdit()
        {
            return true;
        }

        public virtual void Initialize(KeyFrame originalKeyFrame, ControlContentsEditServices.ContainerEditSource editSource)
        {
            // Edit mode is set before the selection is restored.
            this.SetEditMode(true);
            this.Resume(editSource);
        }

        /// <summary>
        /// Restores what Suspend remembered: the sub-selection when there was one, otherwise the
        /// selection.
        /// </summary>
        public virtual void Resume(ControlContentsEditServices.ContainerEditSource editSource)
        {
            if (!this.RememberSelection)
                return;
            // A stored sub-selection takes priority over a stored selection.
            if (this._subSelection != null)
                this._services.SelectionServices.SetSubselectionWhenOwnerIsSelected(this._subSelection);
            else if (this._selection != null)
                this._services.SelectionServices.SelectOnly(this._selection);
        }

        public virtual void Activate(ControlContentsEditServices.ContainerEditSource editSource)
        {
            if (this.ShowDefaultContainerNotice)
            {
                var profile = this._services.ProfileServices.GetProfile();
                if (profile.ShowContainerEditionTips)
                {
                    // Any earlier tip is removed first, so at most one tip from this container is
                    // shown.
                    this.TryRemoveNotice();

                    this._notice = this._services.ViewDesignerShellServices.AddNotice(
                       SR.ContainerEditionTipTitle, 
                       SR.ContainerEditionTipDescription,
                       this.Container.Control,
                       NoticeSeverity.Info,
                       SR.ContainerEditionTipCheckBoxText, 
                       true, 
                       null, 
                       null, 
                       null,
                       notice =>
                       {
                           // Checking the box turns the tip off in the profile and saves it, so
                           // later activations skip the tip.
                           if (notice.CheckBoxIsChecked)
                           {
                               profile.ShowContainerEditionTips = false;
                               this._services.ProfileServices.SaveProfile(null);
                           }
                       },
                       true,
                       null);
                }
            }
        }

        public virtual void Suspend(ControlContentsEditServices.ContainerEditSource editSource)
        {
            this.TryRemoveNotice();

            // With ContainerEditSource.None or RememberSelection off, the previously stored values
            // are kept unchanged.
            if (this.RememberSelection && editSource != ControlContentsEditServices.ContainerEditSource.None)
            {
                if (this._services.SelectionServices.SubSelection != null)
                {
                    this._subSelection = this._services.SelectionServices.SubSelection;
                }
                else
                {
                    // ToArray copies the selection, so later selection changes do not alter what
                    // Resume restores.
                    this._selection = this._services.SelectionServices.Selection.ToArray();
                }
            }
        }

        public virtual void Dispose(ControlContentsEditServices.ContainerEditSource editSource)
        {
            // Edit mode is turned off before the selection is captured through Suspend, which also
            // removes the tip.
            this.SetEditMode(false);
            this.Suspend(editSource);
        }

        public virtual bool EndEditAfterStateChange()
        {
            var editElement = this.EditingObject;
            // Editing ends when there is no container, when the container's control has been
            // detached from its parent, or when the editing element's bounds are empty.
            return this.Container == null || this.Container.Control.ParentElement == null || this._services.TreeServices.GetModelBounds(editElement).IsEmpty;
        }

        public virtual bool CanAddElement(ViewElement elementToAdd)
        {
            return true;
        }

        public virtual bool CanRemoveElement(ViewElement elementToRemove)
        {
            return true;
        }
        #endregion

        #endregion

        #endregion

        protected virtual void SetEditMode(bool editMode)
        {
        }

        private void TryRemoveNotice()
        {
            if (this._notice != null)
            {
                this._services.ViewDesignerShellServices.RemoveNotice(this._notice);
                // Cleared so that a repeated call does not remove the same notice twice.
                this._notice = null;
            }
        }
    }
}
