/*
 * Wires the controls designer into the dependency container by attaching handlers that run when
 * designer dependencies or the peer factory are created. Page and screen-part documents get design
 * peers for view elements, viewboxes and grid parts, and flow documents get a resize peer for
 * steps. The peer factory maps each model control type to the cell manager or metadata class that
 * edits it. RegisterModule goes through one shared instance to Register, which ends by adding the
 * grid registrations.
 */
namespace Infragistics.Prototypes.Controls.Design
{
    using System.Collections.Generic;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Adapters;
    using Infragistics.Prototypes.Activation;
    using Infragistics.Prototypes.Controls.Design.Metadata;
    using Infragistics.Prototypes.Controls.Design.Peers;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Flows;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Controls.Shapes;
    using Infragistics.Prototypes.Services;

    public class Module
    {
        /// <summary>
        /// Single shared instance used by the static entry point; the class has no other fields, so
        /// this one instance serves every call.
        /// </summary>
        private static readonly Module _Instance = new Module();

        public static void RegisterModule(DependenciesFactory factory)
        {
            _Instance.Register(factory);
        }

        public void RegisterGrid(DependenciesFactory factory)
        {
            // The handler runs only for page and screen-part documents, and maps each grid model
            // part to its design peer.
            factory.WhenCreating<DocumentDesignerDependencies>(
                deps => deps.DocumentType == DocumentType.Page || deps.DocumentType == DocumentType.ScreenPart,
                deps =>
                {
                    deps.Adapt<Infragistics.Prototypes.Model.Views.Controls.GridHeaderRow>()
                        .With<GridHeaderRowDesignPeer>();

                    deps.Adapt<Infragistics.Prototypes.Model.Views.Controls.GridHeaderCell>()
                        .With<GridHeaderCellDesignPeer>();

                    deps.Adapt<Infragistics.Prototypes.Model.Views.Controls.GridCell>()
                        .With<GridCellDesignPeer>();

                    deps.Adapt<Infragistics.Prototypes.Model.Views.Controls.GridRow>()
                        .With<GridRowDesignPeer>();

                    deps.Adapt<Infragistics.Prototypes.Model.Views.Controls.Grid>()
                        .With<GridDesignPeer>();
                });

            // Grid controls get their cell manager from the peer factory, separately from the
            // grid-part peers registered on the document dependencies.
            factory
                .WhenCreating<ControlDesignPeerFactory>(
                    f =>
                    {
                        f.Register<Grid, GridCellManager>();
                    });
        }

        public void Register(DependenciesFactory factory)
        {
            factory.WhenCreating<DocumentDesignerDependencies>(
                deps => deps.DocumentType == DocumentType.Page || deps.DocumentType == DocumentType.ScreenPart,
                deps =>
                    {
                        deps.Adapt<ViewElement>().With<ViewElementDesignPeer>();
                    });

            factory.WhenCreating<DocumentDesignerDependencies>(
                deps => deps.DocumentType == DocumentType.Page || deps.DocumentType == DocumentType.ScreenPart,
                deps =>
                {
                    deps.Adapt<Viewbox>().With<ViewboxDesignPeer>();
                });

            // Flow documents register steps under IResizePeer, while the view-element and viewbox
            // peers above are limited to page and screen-part documents.
            factory.WhenCreating<DocumentDesignerDependencies>(
               deps => deps.DocumentType == DocumentType.Flow,
                deps =>
                {
                    deps.Adapt<Step>()
                        .To<IResizePeer>()
                        .With<StepDesignPeer>();
                });

            // Each Register call pairs a model control type with the peer class the designer asks
            // for. Several classes are reused across types, such as TextBoxCellManager for text
            // boxes and text areas, and NoteCellManager for notes and callouts.
            factory
                .WhenCreating<ControlDesignPeerFactory>(
                    f =>
                    {
                        f.Register<Page, PageMetadata>();
                        f.Register<ScreenPart, ScreenPartMetadata>();
                        f.Register<Tabs, TabCellManager>();
                        f.Register<MultilineButton, MultilineButtonCellManager>();
                        f.Register<ListBox, ListBoxCellManager>();
                        f.Register<ComboBox, ComboBoxCellManager>();
                        f.Register<OptionGroup, OptionGroupCellManager>();
                        f.Register<Label, LabelCellManager>();
                        f.Register<CheckBox, CheckBoxCellManager>();
                        // CheckBox, like Group further down, is registered twice: once with a cell
                        // manager and once with a metadata class.
                        f.Register<CheckBox, CheckBoxMetadata>();
                        f.Register<Polyline, PolylineMetadata>();
                        f.Register<HotSpot, HotSpotMetadata>();
                        f.Register<Triangle, TriangleMetadata>();
                        f.Register<Line, LineMetadata>();
                        f.Register<Arrow, ArrowMetadata>();
                        f.Register<ScreenPartInstance, ScreenPartInstanceMetadata>();
                        f.Register<TextBox, TextBoxCellManager>();
                        f.Register<PasswordBox, PasswordBoxCellManager>();
                        f.Register<Note, NoteCellManager>();
                        f.Register<Callout, NoteCellManager>();
                        // Text areas reuse the text box cell manager, configured through the init
                        // callback with AcceptsReturn and OverflowsHeight turned on.
                        f.Register<TextArea, TextBoxCellManager>(m =>
                        {
                            m.AcceptsReturn = true;
                            m.OverflowsHeight = true;
                        });
                        f.Register<Title, LabelCellManager>();
                        f.Register<Image, ImageCellManager>();
                        f.Register<Icon, IconCellManager>();
                        f.Register<Button, ButtonCellManager>();
                        f.Register<Link, LinkCellManager>();
                        f.Register<ProgressBar, ProgressBarCellManager>();
                        f.Register<Slider, SliderCellManager>();
                        // Containers and layers share PanelManager, but only containers turn on
                        // drop-zone rendering.
                        f.Register<Container, PanelManager>(peer => peer.RenderDropZone = true);
                        f.Register<Layer, PanelManager>();
                        f.Register<AnnotationsLayer, AnnotationsLayerManager>();
                        f.Register<Group, GroupManager>();
                        f.Register<List, ListCellManager>();
                        f.Register<Tree, TreeCellManager>();
                        f.Register<ListItemContent, ListItemContentMetadata>();
                        f.Register<Group, GroupMetadata>();
                        // View elements in general get ViewElementMetadata, registered against the
                        // base model type.
                        f.Register<ViewElement, ViewElementMetadata>();
                    });

            // Localized strings
            factory.Get<ResourceManagerRegistry>().Register("SR", SR.ResourceManager);

            // Grid registrations are added last, through the same factory.
            RegisterGrid(factory);
        }
    }
}
