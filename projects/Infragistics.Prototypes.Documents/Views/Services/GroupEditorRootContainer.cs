using Infragistics.Prototypes.Documents.Views.Services.ControlContentsEditServices;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    /// <summary>
    /// Root container for editing inside a group. Both Container and EditingObject are the group
    /// itself.
    /// </summary>
    public class GroupEditorRootContainer : RootContainer
    {
        #region Members

        private readonly ViewDesignerServices _services;
        private readonly Group _group;

        #endregion

        #region Constructors

        public GroupEditorRootContainer(Group group, ViewDesignerServices services)
            : base(services)
        {
            _services = services;
            _group = group;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets a value indicating whether the container should draw a "container notice" telling users the current container can be entered
        /// </summary>
        public override bool ShowDefaultContainerNotice
        {
            get
            {
                return false;
            }
        }


        /// <summary>
        /// Gets the Container object model
        /// </summary>
        public override IContainer Container
        {
            get { return Group; }
        }

        /// <summary>
        /// Gets the top level element from the model that is edited by this RootContainer
        /// </summary>
        public override ViewElement EditingObject
        {
            get { return Group; }
        }

        /// <summary>
        /// Gets the editing group.
        /// </summary>
        /// <value>The editing group.</value>
        public Group Group
        {
            get { return _group; }
        }
        #endregion

        #region Public methods

        public override void Initialize(KeyFrame originalKeyFrame, ContainerEditSource editSource)
        {
            base.Initialize(originalKeyFrame, editSource);
            // While edited, the group is raised to z-index 32766. Dispose resets it to 0
            // regardless of its earlier value.
            DesignMetadata.SetZIndex(Group, 32766);
        }

        public override void Resume(ContainerEditSource containerEditSource)
        {
            base.Resume(containerEditSource);
            // Every resume registers this container with the grouping services again.
            _services.GroupingServices.EnterEdit(this);
        }

        public override void Suspend(ContainerEditSource containerEditSource)
        {
            base.Suspend(containerEditSource);
            // Edit is exited only when this group is still the current editing group, so
            // suspending never ends another group's edit.
            if (_services.GroupingServices.CurrentEditingGroup == Container)
            {
                _services.GroupingServices.ExitEdit(this);
            }
        }
        public override void Dispose(ContainerEditSource containerEditSource)
        {
            base.Dispose(containerEditSource);
            DesignMetadata.SetZIndex(Group, 0);
        }

        #endregion
    }
}
