/*
 * Registers the view designer's services with the dependency factory, starting from the shared
 * registrations of the base class. It binds the core services as singletons, maps general service
 * types onto their view-specific implementations, and attaches creation hooks that finish setting
 * up services when the factory builds them. It then fills the snap service with its alignment
 * providers and adds the control design editors. It ends with the external dependencies for the
 * Views document type. Order matters where one service uses another, as the clipboard comment
 * notes.
 */
#region Using

using Infragistics.Designers.Metadata;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Peers;
using Infragistics.Prototypes.Controls.Design.Services;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Services.Alignment;
using Infragistics.Prototypes.Documents.Views.ToolBars.Timeline;
using Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Services;
using InteractiveOperationHelper = Infragistics.Prototypes.Documents.Tasks.InteractiveOperationHelper;

#endregion // Using

namespace Infragistics.Prototypes.Documents.Views
{
    /// <summary>
    /// Factory registration for ProtoView
    /// </summary>
    /// <remarks>
    /// This class is a Xamlet factory registration for ProtoApp. 
    /// It binds the proper objects required to create and modify a ProtoApp.
    /// </remarks>
    public class ViewDesignerDependencies : CommonDependencies
    {
        /// <summary>
        /// Registers the dependencies to be used by ProtoApp.
        /// </summary>
        /// <param name="factory">The factory used to register the dependencies.</param>
        public override void RegisterDependencies(DependenciesFactory factory)
        {
            // Shared registrations run first, so every binding below is added on top of them.
            base.RegisterDependencies(factory);

            // Register for ProtoApp services
            factory.Bind<ViewDesignerMetadata>()
                .AsSingleton();
            factory.Bind<ViewDesignerServices>()
                .AsSingleton();
            factory.Bind<SceneEditorServices>()
                .AsSingleton();

            // ClipboardServices must be created before SelectionServices because
            // SelectionServices uses ClipboardServices for Cut feature.
            factory
                .Bind<ViewClipboardServices>()
                .InitWith(clipboard =>
                    {
                        // The copy processor is built through the factory so its own dependencies
                        // are resolved, and it is added once, when the clipboard singleton is
                        // initialised.
                        clipboard.AddCopyProcessor(factory.Create<ViewCopyPasteProcessor>());
                    })
                .AsSingleton();

            factory.Bind<ViewSelectionAdornerProvider>()
                .AsSingleton();
            factory.Bind<InteractiveOperationHelper>()
                .AsSingleton();

            // Register the services in the global services/attribute in case more than one dependency asks for them
            factory.Bind<DesignerServices>().To<ViewDesignerServices>();
            factory.Bind<IMetadataStore>().To<ViewDesignerMetadata>();
            factory.Bind<IClipboardServices>().To<ViewClipboardServices>();
            factory.Bind<SelectionAdornerProvider>().To<ViewSelectionAdornerProvider>();
            factory.Bind<InteractiveOperationHelper>().To<Tasks.ViewInteractiveOperationHelper>();

            // Services
            factory.Bind<HighlightServices>()
                .AsSingleton();
            factory.Bind<CompositeControlsServices>()
                .AsSingleton();
            // Binding and singleton scope are set in one chain, so every request for the peer
            // factory gets the same ControlDesignPeerFactory.
            factory.Bind<IControlDesignPeerFactory>().To<ControlDesignPeerFactory>().AsSingleton();

            // The hook runs when the factory creates ViewDesignerServices, which is a singleton
            // above. Composite control registration is therefore tied to the creation of the
            // designer services, and it uses the CompositeControlsServices singleton.
            factory.WhenCreating<ViewDesignerServices>(s =>
                {
                    factory.Get<CompositeControlsServices>().Register();
                });

            // Each TimelineOperationServices the factory creates gets a content size rule built
            // from that instance's own ViewDesignerServices.
            factory.WhenCreating<TimelineOperationServices>(timelineOperationServices =>
            {
                timelineOperationServices.RegisterRule(new ContentSizeTimelineRule(timelineOperationServices.ViewDesignerServices));
            });

            // The snap service is a singleton whose providers are added in this order: the three
            // generic alignment rules first, then the three view-specific rules for rows, columns
            // and container padding.
            factory
                .Bind<ISnapServices>()
                .To<ViewSnapServices>()
                .InitWith(services =>
                    {
                        // Generic rules
                        services.Providers.Add(factory.Create<SidesAlignment>());
                        services.Providers.Add(factory.Create<CenterAlignment>());
                        services.Providers.Add(factory.Create<DimensionsMatch>());

                        // View specific rules
                        services.Providers.Add(factory.Create<RowColumnSeparation>());
                        services.Providers.Add(factory.Create<ContainerSingleElementPadding>());
                        services.Providers.Add(factory.Create<ContainerMultipleElementsPadding>());
                    })
                .AsSingleton();

            // Binds the template, state and cell editor services before the external dependencies
            // are registered.
            RegisterControlDesignServices(factory);

            // External dependencies are registered last and are limited to the Views document
            // type.
            RegisterExternalDependencies(factory, DocumentType.Views);
        }

        /// <summary>
        /// Public so the same three editor bindings can be made on any factory. Each interface maps
        /// to its control design implementation as a singleton.
        /// </summary>
        public void RegisterControlDesignServices(DependenciesFactory factory)
        {
            factory.Bind<ITemplateEditorServices>()
                .To<ControlDesignTemplateEditorServices>()
                .AsSingleton();
            factory.Bind<IStateEditorServices>()
                .To<ControlDesignStateEditorServices>()
                .AsSingleton();
            factory.Bind<ICellEditorServices>()
                .To<ControlDesignCellEditorServices>()
                .AsSingleton();
        }
    }
}
