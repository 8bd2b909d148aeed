using Infragistics.Designers.Services;
using Infragistics.Models.Data.Adapters;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents
{
    /// <summary>
    /// The dependencies every document designer shares: the design-time services of this assembly, its
    /// adorner providers and policies, one instance each per designer. The flow and view
    /// designers add their own on top.
    /// </summary>
    public class CommonDependencies : IDependenciesModule
    {
        public virtual void RegisterDependencies(DependenciesFactory factory)
        {
            DesignersDependenciesFactory.Compose(factory);
            factory.Bind<AdapterService>().AsSingleton();
            factory.Bind<AdornerHandlingServices>().AsSingleton();
            factory.Bind<ExtendedSelectionServices>().AsSingleton();
            factory.Bind<InteractiveOperationsServices>().AsSingleton();
            factory.Bind<InteractiveOperationSnapServices>().AsSingleton();
            factory.Bind<ControlDesignServices>().AsSingleton();
            factory.Bind<DesignManagerHelper>().AsSingleton();
            factory.Bind<IDesignManagerHelper>().To<DesignManagerHelper>();
            factory.Bind<SnapAdornerProvider>().AsSingleton();
            factory.Bind<MultipleSelectionAdornerProvider>().AsSingleton();
            factory.Bind<MouseSelectionAdornerProvider>().AsSingleton();
            factory.Bind<EditInPlaceAdornerProvider>().AsSingleton();
            factory.Bind<DirectManipulationAdornerProvider>().AsSingleton();
            factory.Bind<EditorCanvasAdornerProvider>().AsSingleton();
            factory.Bind<ScrollBarDragAdornerProvider>().AsSingleton();
            factory.Bind<NewEditInPlacePolicy>().AsSingleton();
            factory.Bind<DirectManipulationPolicy>().AsSingleton();
            factory.Bind<EditorCanvasAdornerPolicy>().AsSingleton();
            factory.Bind<ScrollBarAdornerPolicy>().AsSingleton();
            factory.Bind<KeyPanningTask>().AsSingleton();
            factory.Bind<ZoomTask>().AsSingleton();
            factory.Bind<MouseSelectionTask>().AsSingleton();
        }

        /// <summary>
        /// Binds the designer dependencies of the document type and creates them, so that the parts
        /// registered for that type elsewhere (WhenCreating on DocumentDesignerDependencies) are
        /// applied before the surface's services are built and read them. The designer's adapter
        /// registry is the lenient one: its first read freezes it and a later registration thaws
        /// it, so registrations and reads may interleave through the designer's life.
        /// </summary>
        protected void RegisterExternalDependencies(DependenciesFactory factory, DocumentType documentType)
        {
            factory.Bind<AdapterRegistry>().To(f => new AdapterRegistry(f, false)).AsSingleton();
            factory.Bind<DocumentDesignerDependencies>()
                .To(f => new DocumentDesignerDependencies(documentType, f, f.Get<AdapterRegistry>()))
                .AsSingleton();
            factory.Get<DocumentDesignerDependencies>();
        }
    }
}
