/*
 * Builds the view designer's object graph in a DependenciesFactory. It binds concrete services as
 * singletons, points base types and interfaces at those implementations, and adds creation hooks
 * that fill in timeline rules, snap providers and toolbox metadata. View documents also get
 * root-container adapters and monitor services. MetadataServiceWithAdapterSupport merges property
 * lists from adapter peers with the base metadata, and an earlier entry with the same name hides a
 * base entry. ViewDesignerMetadata builds the store that attaches adorner providers to model
 * types, and some of those registrations depend on feature flags.
 */
using System.Collections.Generic;
using System.Linq;
using Infragistics.Designers.Metadata;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Services;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Controls;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners.Bootstrap;
using Infragistics.Prototypes.Documents.Views.Adorners.ContainerResize;
using Infragistics.Prototypes.Documents.Views.Adorners.RulersAndGuides.Snaps;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Services.Alignment;
using Infragistics.Prototypes.Documents.Views.Services.Containers;
using Infragistics.Prototypes.Documents.Views.Services.ControlContentsEditServices;
using Infragistics.Prototypes.Documents.Views.Services.ControlsDesignServices;
using Infragistics.Prototypes.Documents.Views.Services.Notices;
using Infragistics.Prototypes.Documents.Views.Tasks;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Data;
using Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Rules;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Services;
using MultipleSelectionAdornerProvider = Infragistics.Prototypes.Documents.Views.Adorners.MultipleSelectionAdornerProvider;

namespace Infragistics.Prototypes.Documents.Views
{
    /// <summary>
    /// View-document version of the common registrations; RegisterDependencies layers the view
    /// bindings on top of what CommonDependencies registers.
    /// </summary>
    public class ViewDesignerDependencies : CommonDependencies
    {
        public override void RegisterDependencies(DependenciesFactory factory)
        {
            // Runs the shared registrations before any of the view-specific bindings below.
            base.RegisterDependencies(factory);

            // Binds the concrete types as singletons; the base-type and interface bindings further
            // down point at these same concrete types.
            factory.Bind<ViewDesignerMetadata>().AsSingleton();
            factory.Bind<ViewDesignerServices>().AsSingleton();
            factory.Bind<SceneEditorServices>().AsSingleton();
            factory.Bind<ViewClipboardServices>().AsSingleton();
            factory.Bind<ViewSelectionAdornerProvider>().AsSingleton();
            factory.Bind<ViewInteractiveOperationHelper>().AsSingleton();
            // Maps designer-wide abstractions onto the view implementations; these bindings carry
            // no AsSingleton of their own, unlike the peer factory binding below.
            factory.Bind<DesignerServices>().To<ViewDesignerServices>();
            factory.Bind<IMetadataStore>().To<ViewDesignerMetadata>();
            factory.Bind<IClipboardServices>().To<ViewClipboardServices>();
            factory.Bind<SelectionAdornerProvider>().To<ViewSelectionAdornerProvider>();
            factory.Bind<InteractiveOperationHelper>().To<ViewInteractiveOperationHelper>();

            factory.Bind<HighlightServices>().AsSingleton();
            factory.Bind<CompositeControlsServices>().AsSingleton();
            // Here AsSingleton is set on the interface binding itself, since the concrete peer
            // factory has no separate binding in this method.
            factory.Bind<IControlDesignPeerFactory>().To<Infragistics.Prototypes.Controls.Design.Peers.ControlDesignPeerFactory>().AsSingleton();

            // The callback runs whenever the factory creates a TimelineOperationServices. Each
            // rule is built from that instance's ViewDesignerServices, so every timeline service
            // gets its own four rule objects, registered in the order shown.
            factory.WhenCreating<TimelineOperationServices>(
                timelineOperationServices =>
                {
                    timelineOperationServices.RegisterRule(new ContentSizeTimelineRule(timelineOperationServices.ViewDesignerServices));
                    timelineOperationServices.RegisterRule(new ContainerSizeTimelineRule(timelineOperationServices.ViewDesignerServices));
                    timelineOperationServices.RegisterRule(new ContainerScrollTimelineRule(timelineOperationServices.ViewDesignerServices));
                    timelineOperationServices.RegisterRule(new BootstrapMoveTimelineRule(timelineOperationServices.ViewDesignerServices));
                });

            //snap services and providers
            factory.Bind<ISnapServices>().To<ViewSnapServices>().InitWith(services =>
            {
                // Each provider is created through the factory, so its own dependencies are
                // resolved there; they are appended to Providers in exactly this order.
                services.Providers.Add(factory.Create<SidesAlignment>());
                services.Providers.Add(factory.Create<CenterAlignment>());
                services.Providers.Add(factory.Create<DimensionsMatch>());
                services.Providers.Add(factory.Create<RowColumnSeparation>());
                services.Providers.Add(factory.Create<ContainerSingleElementPadding>());
                services.Providers.Add(factory.Create<ContainerMultipleElementsPadding>());
                services.Providers.Add(factory.Create<LayoutGridAlignment>());
                services.Providers.Add(factory.Create<GuidesAlignment>());
                services.Providers.Add(factory.Create<GuidesToRulerAlignment>());
            }).AsSingleton();

            //specific views services
            factory.Bind<IMetadataService>().To<MetadataServiceWithAdapterSupport>().AsSingleton();

            // Public so the control design bindings and the per-document hook can also be
            // registered without the rest of this method.
            RegisterControlDesignServices(factory);

            // Passes DocumentType.View so the external registrations are the ones for view
            // documents.
            RegisterExternalDependencies(factory, DocumentType.View);

            //registering toolbox metadata when the metadata service is created
            factory.Bind<ToolboxMetadataHelper>().AsSingleton();

            // Fires when IMetadataService is created, which means
            // MetadataServiceWithAdapterSupport as bound above. The helper and
            // IEnvironmentServices are resolved only at that moment, so both must be resolvable by
            // the time metadata is first requested, not when this code runs.
            factory.WhenCreating<IMetadataService>(
                metadataService =>
                {
                    var toolboxHelper = factory.Get<ToolboxMetadataHelper>();
                    var environmentServices = factory.Get<IEnvironmentServices>();

                    // Metadata is loaded into the newly created service before its converters.
                    toolboxHelper.LoadMetadata(metadataService, environmentServices);
                    toolboxHelper.LoadConverters(metadataService);
                });
        }

        /// <summary>
        /// Binds the contents-editing services and installs the hook that configures each view
        /// document's own dependency set.
        /// </summary>
        public void RegisterControlDesignServices(DependenciesFactory factory)
        {
            // Each editor service interface maps to its ControlDesign implementation, and every
            // one is a singleton for the factory.
            factory.Bind<ITemplateEditorServices>().To<ControlDesignTemplateEditorServices>().AsSingleton();
            factory.Bind<IStateEditorServices>().To<ControlDesignStateEditorServices>().AsSingleton();
            factory.Bind<ICellEditorServices>().To<ControlDesignCellEditorServices>().AsSingleton();
            factory.Bind<IViewboxServices>().To<ControlDesignViewboxServices>().AsSingleton();
            factory.Bind<IContainerEditServices>().To<Services.ControlContentsEditServices.ContainerEditServices>().AsSingleton();

            // The predicate limits the hook to DocumentDesignerDependencies whose DocumentType is
            // View; other document types get none of these adapters or services.
            factory.WhenCreating<DocumentDesignerDependencies>(
                deps => deps.DocumentType == DocumentType.View,
                deps =>
                {
                    // Each line tells the document how to adapt a model type into an
                    // IRootContainer, using the adapter class named in With.
                    deps.Adapt<IEditableContainer>().To<IRootContainer>().With<ContainerEditorRootContainer>();
                    deps.Adapt<Layer>().To<IRootContainer>().With<LayerRootContainer>();
                    deps.Adapt<TabItem>().To<IRootContainer>().With<ItemRootContainer>();
                    deps.Adapt<Group>().To<IRootContainer>().With<GroupEditorRootContainer>();
                    deps.Adapt<Template>().To<IRootContainer>().With<TemplateEditorRootContainer>();
                    deps.Adapt<ListItem>().To<IRootContainer>().With<ListItemRootContainer>();
                    deps.Adapt<Column>().To<IRootContainer>().With<BootstrapColumnRootContainer>();
                    // Disabled marks ListItemContent as having no IRootContainer adaptation,
                    // unlike ListItem above.
                    deps.Adapt<ListItemContent>().To<IRootContainer>().Disabled();
                    deps.Adapt<ScreenPartInstance>().To<IRootContainer>().With<ScreenPartInstanceContainer>();

                    // Registers the monitor services on the document's dependency set.
                    deps.RegisterService<ScreenPartInvalidationMonitor>();
                    deps.RegisterService<PasteScreenPartInviteMonitor>();
                    deps.RegisterService<ViewImageAssetMonitor>();
                    deps.RegisterService<CompositeControlSelectionMonitor>();
                    
                    // Matches the Bootstrap gating in ViewDesignerMetadata, so the blank-screen
                    // layout invite exists only when Bootstrap containers are supported.
                    if (Features.SupportBootstrapContainer())
                    {
                        deps.RegisterService<BlankScreenSelectLayoutInviteAdorner>();
                    }
                });
        }
    }

    /// <summary>
    /// Metadata service that puts properties supplied by adapter peers ahead of the statically
    /// configured ones.
    /// </summary>
    public class MetadataServiceWithAdapterSupport : MetadataService
    {
        private readonly AdapterRegistry   _registry;
        private readonly MetadataService _metadataService;

        /// <summary>
        /// The adapter registry comes from the factory and is used to find property editor peers
        /// for objects and their containers.
        /// </summary>
        public MetadataServiceWithAdapterSupport(AdapterRegistry registry)
        {
            _registry       = registry;
            _metadataService = new MetadataService();
        }

        /// <summary>
        /// Result order is: the object's own peer properties, then properties the parent
        /// container's owner adds for this child, then base properties whose Name is not already
        /// present. Example: the peer gives Width and Height, the container owner gives Row, and
        /// the base gives Height and Text; the result is Width, Height, Row, Text.
        /// </summary>
        public override IEnumerable<IEditableProperty> GetConfiguredProperties(object obj, string propertyEditorKey)
        {
            List<IEditableProperty> properties = new List<IEditableProperty>();
            // A null peer just means the object has no adapter for this role, and that source is
            // skipped.
            var propertyEditorPeer = _registry.Get<IPropertyEditorPeer>(obj);
            if (propertyEditorPeer != null)
            {
                var peerProperties = propertyEditorPeer.GetEditableProperties();
                // A peer may return null instead of an empty sequence, so null is tolerated.
                if (peerProperties != null) properties.AddRange(peerProperties);
            }
            // Only Control instances can receive child properties from a container; any other
            // object skips this block.
            var control = obj as Control;
            if (control != null)
            {
                var container = control.ParentContainer;
                if (container != null)
                {
                    // The lookup targets the container's Owner, not the container itself, and asks
                    // that owner which extra properties it gives this particular child.
                    var childEditor = _registry.Get<IContainerPropertyEditorPeer>(container.Owner);
                    if (childEditor != null)
                    {
                        var childProperties = childEditor.GetChildEditableProperties(control);
                        if (childProperties != null) properties.AddRange(childProperties);
                    }
                }
            }
            // Only base entries are checked for duplicates; peer and child properties are added as
            // given even if they share names with each other. Names are compared with ordinal,
            // case-sensitive string equality.
            foreach (IEditableProperty property in base.GetConfiguredProperties(obj, propertyEditorKey))
            {
                // Any scans the list built so far, so the cost grows with the number of peer
                // properties times the number of base properties.
                if (!properties.Any(p => p.Name == property.Name))
                {
                    properties.Add(property);
                }
            }
            return properties;
        }
    }

    /// <summary>
    /// Metadata store for the view designer: all registrations happen once in the constructor, and
    /// callers read them through the MetadataStore property.
    /// </summary>
    public class ViewDesignerMetadata : IMetadataStore
    {
        private readonly MetadataStore _store;

        public ViewDesignerMetadata()
        {
            _store = new MetadataStore();

            // Generic metadata is not tied to a model type; it supplies the renderer used for
            // context menus.
            _store.AddGenericMetadata(new ContextMenuRendererAttribute(typeof(ContextMenuControlRenderer)));

            // The layer's providers follow policies that don't use ModelRoot: InteractiveCreationPolicy's item is the
            // active layer (ModelTargetRoot), DirectManipulationPolicy's the control under direct manipulation.
            _store.AddTypeMetadata(
                typeof(Layer),
                new FeatureAttribute(typeof(InteractiveCreationAdornerProvider)),
                new FeatureAttribute(typeof(CreateItemAdornerProvider)));

            // Content gets the chrome and viewport providers through a second AddTypeMetadata call,
            // made only when chromes are supported. These, and the selection and snap providers
            // below, follow ModelRootBasedPolicy, whose item is ModelRoot: the active Content.
            if (Features.SupportsChromes())
            {
                _store.AddTypeMetadata(
                    typeof(Content),
                    new FeatureAttribute(typeof(ChromeAdornerProvider)),
                    new FeatureAttribute(typeof(ViewportPropertiesAdornerProvider)));
            }

            // Providers Content always gets, whatever the feature flags;
            // PropertyEditorAdornerProvider is registered again for Control below.
            _store.AddTypeMetadata(
                typeof(Content),
                new FeatureAttribute(typeof(MouseSelectionAdornerProvider)),
                new FeatureAttribute(typeof(SnapAdornerProvider)),
                new FeatureAttribute(typeof(MultipleSelectionAdornerProvider)),
                new FeatureAttribute(typeof(CanvasResizeAdornerProvider)),
                new FeatureAttribute(typeof(BlankScreenInvitationAdornerProvider)),
                new FeatureAttribute(typeof(PropertyEditorAdornerProvider)));

            // Rulers are attached to Content only when the feature is on; otherwise no rulers
            // provider is registered at all.
            if (Features.SupportsRulers())
            {
                _store.AddTypeMetadata(
                    typeof(Content),
                    new FeatureAttribute(typeof(RulersAdornerProvider)));
            }

            // Main list of providers for Control, covering selection, editing, highlighting,
            // resizing, container drop feedback, paste, and margin or gutter display.
            _store.AddTypeMetadata(
                typeof(Control),
                new FeatureAttribute(typeof(SelectionAdornerProvider)),
                new FeatureAttribute(typeof(EditInPlaceAdornerProvider)),
                new FeatureAttribute(typeof(DirectManipulationAdornerProvider)),
                new FeatureAttribute(typeof(EditorCanvasAdornerProvider)),
                new FeatureAttribute(typeof(ScrollBarDragAdornerProvider)),
                new FeatureAttribute(typeof(HighlightAdornerProvider)),
                new FeatureAttribute(typeof(InvalidControlHighlightAdornerProvider)),
                new FeatureAttribute(typeof(PropertyEditorAdornerProvider)),
                new FeatureAttribute(typeof(InteractionsHighlightAdornerProvider)),
                new FeatureAttribute(typeof(HighlightContainerAdornerProvider)),
                new FeatureAttribute(typeof(ResizeAdornerProvider)),
                new FeatureAttribute(typeof(PositionAdornerProvider)),
                new FeatureAttribute(typeof(ContainerAfterDropNotificationProvider)),
                new FeatureAttribute(typeof(ContainerDropNotificationProvider)),
                new FeatureAttribute(typeof(ContainerDropOutlineNotificationProvider)),
                new FeatureAttribute(typeof(EmptyContainerAdornerProvider)),
                new FeatureAttribute(typeof(ViewboxAdornerProvider)),
                new FeatureAttribute(typeof(ContainerBreadcrumbAdornerProvider)),
                new FeatureAttribute(typeof(ContainerContentResizeAdornerProvider)),
                new FeatureAttribute(typeof(TemplatedItemsControlEditTemplateInviteAdornerProvider)),
                new FeatureAttribute(typeof(PasteAdornerProvider)),
                new FeatureAttribute(typeof(OffsetAdornerProvider)),
                new FeatureAttribute(typeof(MarginAdornerProvider)),
                new FeatureAttribute(typeof(MarginAdornerForCellProvider)),
                new FeatureAttribute(typeof(GutterAdornerProvider))
                );

            // NotLicensedControlAdornerProvider is added for Control whenever the edition is not
            // full.
            if (!Features.IsFull())
            {
                _store.AddTypeMetadata(
                    typeof(Control),
                    new FeatureAttribute(typeof(NotLicensedControlAdornerProvider)));
            }

            // Polyline-specific selection, editing and rotation providers.
            _store.AddTypeMetadata(
                typeof(Polyline),
                new FeatureAttribute(typeof(PolylineSelectionAdornerProvider)),
                new FeatureAttribute(typeof(PolylineEditionAdornerProvider)),
                new FeatureAttribute(typeof(RotateAdornerProvider)),
                new FeatureAttribute(typeof(LineEditionAdornerProvider))
                );

            // List gets cell resizing and item creation; CreateItemAdornerProvider is also
            // registered for Layer above.
            _store.AddTypeMetadata(
                typeof(List),
                new FeatureAttribute(typeof(CellResizeAdornerProvider)),
                new FeatureAttribute(typeof(CreateItemAdornerProvider)));

            // Grid gets cell resizing only, with no item creation provider.
            _store.AddTypeMetadata(
                typeof(Grid),
                new FeatureAttribute(typeof(CellResizeAdornerProvider)));

            // Template gets the adorner provider for editing the template.
            _store.AddTypeMetadata(
                typeof(Template),
                new FeatureAttribute(typeof(TemplateEditAdornerProvider))
                );

            // The interface IEditableContainer and the class Container below get the same two
            // container-edit providers, in two separate registrations.
            _store.AddTypeMetadata(
                typeof(IEditableContainer),
                new FeatureAttribute(typeof(ContainerEditAdornerProvider)),
                new FeatureAttribute(typeof(ContainerEditTooltipAdornerProvider))
                );

            _store.AddTypeMetadata(
                typeof(Container),
                new FeatureAttribute(typeof(ContainerEditAdornerProvider)),
                new FeatureAttribute(typeof(ContainerEditTooltipAdornerProvider))
                );
            
            // Bootstrap types get providers only when the Bootstrap container feature is on,
            // matching the conditional service registration in RegisterControlDesignServices.
            if (Features.SupportBootstrapContainer())
            {
                // BootstrapBox gets resize, selection and highlight providers, while Column and
                // Row below get highlighting only.
                _store.AddTypeMetadata(
                    typeof(BootstrapBox),
                    new FeatureAttribute(typeof(BootstrapCellResizeAdornerProvider)),
                    new FeatureAttribute(typeof(BootstrapBoxSelectionAdornerProvider)),
                    new FeatureAttribute(typeof(BootstrapHighlightAdornerProvider))
                    );

                _store.AddTypeMetadata(
                    typeof(Column),
                    new FeatureAttribute(typeof(BootstrapHighlightAdornerProvider))
                    );

                _store.AddTypeMetadata(
                    typeof(Row),
                    new FeatureAttribute(typeof(BootstrapHighlightAdornerProvider))
                    );
            }
        }

        /// <summary>
        /// Returns the single store built in the constructor; nothing more is added to it after
        /// construction.
        /// </summary>
        public MetadataStore MetadataStore
        {
            get { return _store; }
        }
    }
}
