/*
 * Edits a Bootstrap Column in place. It widens edit mode and z-order handling from the column up
 * to its enclosing BootstrapBox, and it suppresses the default container tip.
 */
namespace Infragistics.Prototypes.Documents.Views.Services.Containers
{
    using SR = Infragistics.Prototypes.Documents.Views.SR;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Documents.Views.Services.ControlContentsEditServices;

    public class BootstrapColumnRootContainer : ContainerEditorRootContainer
    {
        public BootstrapColumnRootContainer(Column container, ViewDesignerServices services)
            : base(container, services)
        {
        }

        public override string SelectionTooltip { get { return SR.DoubleClickToEditBootstrapColumn; } }
        public override string ContainerDescription { get { return SR.Cell; } }

        /// <summary>
        /// Returning false stops RootContainer.Activate from showing the container edition tip.
        /// </summary>
        public override bool ShowDefaultContainerNotice
        {
            get { return false; }
        }

        protected override void SetEditMode(bool editMode)
        {
            var control = this.EditingObject as Control;
            if (control != null)
            {
                // Walks up from the editing control, flagging each control, and stops before the
                // first BootstrapBox ancestor or at the root. For example, a Column in a Row in a
                // BootstrapBox flags the Column and the Row.
                do
                {
                    ContainerDesignMetadata.SetEditMode(control, editMode);
                    control = control.ParentControl;
                } while (control != null && !(control is BootstrapBox));
            }
        }

        protected override ViewElement GetElementForZOrderArrange()
        {
            var bootstrapBox = this.EditingObject as Control;
            // Finds the nearest BootstrapBox, including the editing object itself, so that the
            // whole box is raised. Falls back to the owner when there is none.
            while (bootstrapBox != null && !(bootstrapBox is BootstrapBox))
            {
                bootstrapBox = bootstrapBox.ParentControl;
            }

            return bootstrapBox ?? base.GetElementForZOrderArrange();
        }
    }
}
