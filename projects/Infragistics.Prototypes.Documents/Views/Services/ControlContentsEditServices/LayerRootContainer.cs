/*
 * Edit-mode root for a layer. It never ends its edit on a state change and is kept out of the
 * breadcrumb and the default notice. Container and EditingObject are resolved on every read: this
 * layer when its last Content ancestor is not its own Content, otherwise the layer manager's
 * active layer, which is null if that is not a Layer.
 */
using System.Linq;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.Documents.Views.Services.ControlContentsEditServices
{
    public class LayerRootContainer : RootContainer
    {
        private readonly Layer _layer;
        private readonly ViewDesignerServices _services;

        public LayerRootContainer(Layer layer, ViewDesignerServices services) : base(services)
        {
            _layer = layer;
            _services = services;
        }

        public override IContainer Container { get { return ActiveLayer; } }
        public override ViewElement EditingObject { get { return ActiveLayer; } }
        public override bool DisplaysInBreadcrumb { get { return false; } }
        public override bool ShowDefaultContainerNotice { get { return false; } }

        private Layer ActiveLayer
        {
            get
            {
                // Last throws when the layer has no Content ancestor.
                var topParentContainer = _layer.VisualAncestors<Content>().Last();

                return topParentContainer != _layer.Content ? _layer : _services.LayerManager.ActiveLayer as Layer;
            }
        }

        public override bool EndEditAfterStateChange()
        {
            return false;
        }

        protected override void SetEditMode(bool editMode)
        {
            ContainerDesignMetadata.SetEditMode(EditingObject, editMode);
        }
    }
}
