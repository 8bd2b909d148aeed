/*
 * Wires the iOS and iOS 7 design-time packs into the host through a DependenciesFactory. Register
 * first fills both control packs in PackManager, registers the XAML resource dictionaries and sets
 * style prefixes on two renderers. It then hands factory.WhenCreating callbacks that receive
 * services such as timeline rules, document designer dependencies, control initializers, editor
 * actions, adorner metadata, snapping and designer tasks, and configures each one. Work up to the
 * Features.IsFull check runs in every edition. Everything after that check is hooked up only when
 * it passes. The static RegisterModule entry point forwards to one shared Module instance.
 */
namespace Infragistics.Prototypes.IOS.Design
{
    using Infragistics.Designers.Metadata;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Adapters;
    using Infragistics.Models.PropertyEditor;
    using Infragistics.Prototypes.Activation;
    using Infragistics.Prototypes.Controls;
    using Infragistics.Prototypes.Controls.Design;
    using Infragistics.Prototypes.Controls.Design.Peers;
    using Infragistics.Prototypes.Documents;
    using Infragistics.Prototypes.Documents.Services;
    using Infragistics.Prototypes.Documents.Services.Alignment;
    using Infragistics.Prototypes.Documents.Views;
    using Infragistics.Prototypes.Documents.Views.Controls;
    using Infragistics.Prototypes.Documents.Views.Services;
    using Infragistics.Prototypes.Documents.Views.Services.Actions;
    using Infragistics.Prototypes.Documents.Views.Services.ControlInit;
    using Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Data;
    using Infragistics.Prototypes.IOS.Design.Actions;
    using Infragistics.Prototypes.IOS.Design.Adorners;
    using Infragistics.Prototypes.IOS.Design.Alignment;
    using Infragistics.Prototypes.IOS.Design.Controls;
    using Infragistics.Prototypes.IOS.Design.Converter;
    using Infragistics.Prototypes.IOS.Design.ControlInit;
    using Infragistics.Prototypes.IOS.Design.Peers;
    using Infragistics.Prototypes.IOS.Design.Services;
    using Infragistics.Prototypes.IOS.Design.Tasks;
    using Infragistics.Prototypes.IOS.Design.Timeline;
    using Infragistics.Prototypes.IOS.Model;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Controls.Shapes;
    using Infragistics.Prototypes.Model.Views.Platforms;
    using Infragistics.Prototypes.Services;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Resources;
    using IOS = Infragistics.Prototypes.IOS.Model;
    using IOS7 = Infragistics.Prototypes.IOS.Model.IOS7;

    /// <summary>
    /// Module implementing IModule. Its state is the static _Instance, and Register only reads the
    /// factory it is given, so the same instance can register against any number of factories.
    /// </summary>
    public class Module : IModule
    {
        /// <summary>
        /// Created by the static initializer, so it exists before RegisterModule or Instance is
        /// first used. The class still has a public parameterless constructor, so other instances
        /// can be created as well.
        /// </summary>
        private static readonly Module _Instance = new Module();

        #region Properties

        /// <summary>
        /// Exposes the shared instance to this assembly typed as IModule, so callers see the
        /// interface rather than the concrete class.
        /// </summary>
        internal static IModule Instance
        {
            get
            {
                return _Instance;
            }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Static entry point that takes a factory and forwards it to the shared instance's
        /// Register. Calling it twice with the same factory repeats every registration below,
        /// including the WhenCreating hooks.
        /// </summary>
        public static void RegisterModule(DependenciesFactory factory)
        {
            _Instance.Register(factory);
        }

        /// <summary>
        /// Registration runs in four phases: control packs, resource dictionaries, renderer style
        /// settings, then WhenCreating hooks. The hooks capture local variables such as factory, so
        /// their code runs later against the service instance each callback receives, not during
        /// this call.
        /// </summary>
        public void Register(DependenciesFactory factory)
        {
            // The same PackManager receives both the iOS and the iOS 7 controls below.
            var packs = factory.Get<PackManager>();
            // Takes every DataBindings member of the iOS Bindings type (the true argument is
            // passed through to GetMembers) and maps each member's SourceType to its catalog
            // DataType. Select is deferred, so the catalog lookups happen when AddiOSControls
            // enumerates the sequence, and again on any later enumeration.
            var ios5DataTypes = Bindings.DataTypeInstance
                .GetMembers<DataBindings>(true)
                .Select((db) => DataTypeCatalog.GetDataType(db.SourceType));

            // Same query as above against BindingsIOS7, giving the binding-derived controls of the
            // iOS 7 pack.
            var ios7DataTypes = BindingsIOS7.DataTypeInstance
                .GetMembers<DataBindings>(true)
                .Select((db) => DataTypeCatalog.GetDataType(db.SourceType));

            // Platform-neutral controls from the shared model namespaces (images, notes, shapes,
            // mocks, hot spots, containers, lists). This one list object is passed to both packs,
            // so both toolboxes offer the same general controls.
            var controlTypes = new List<DataType> {
                Infragistics.Prototypes.Model.Views.Controls.Image.DataTypeInstance,
                Infragistics.Prototypes.Model.Views.Controls.Note.DataTypeInstance,
                Infragistics.Prototypes.Model.Views.Controls.Callout.DataTypeInstance,
                Infragistics.Prototypes.Model.Views.Controls.Shapes.Arrow.DataTypeInstance,
                Infragistics.Prototypes.Model.Views.Controls.Shapes.Triangle.DataTypeInstance,
                Infragistics.Prototypes.Model.Views.Controls.Shapes.Line.DataTypeInstance,
                Infragistics.Prototypes.Model.Views.Controls.Shapes.Rectangle.DataTypeInstance,
                Infragistics.Prototypes.Model.Views.Controls.Shapes.Ellipse.DataTypeInstance,
                Infragistics.Prototypes.Model.Views.Controls.Shapes.Polyline.DataTypeInstance,
                Infragistics.Prototypes.Model.Views.Controls.VideoPlayer.DataTypeInstance,
                Infragistics.Prototypes.Model.Views.Controls.GaugeMock.DataTypeInstance,
                Infragistics.Prototypes.Model.Views.Controls.ChartMock.DataTypeInstance,
                Infragistics.Prototypes.Model.Views.Controls.MapMock.DataTypeInstance,
                Infragistics.Prototypes.Model.Views.Controls.WebCamMock.DataTypeInstance,
                Infragistics.Prototypes.Model.Views.Controls.CoverFlowMock.DataTypeInstance,
                Infragistics.Prototypes.Model.Views.Controls.Icon.DataTypeInstance,
                Infragistics.Prototypes.Model.Views.Controls.HotSpot.DataTypeInstance,
                Infragistics.Prototypes.Model.Views.Controls.ContainerBox.DataTypeInstance,
                Infragistics.Prototypes.Model.Views.Controls.List.DataTypeInstance,
            };

            // Each pack gets three sets: its binding-derived types, the shared controls, and a
            // short list of pack-specific composite controls (segmented control, modal menu, page
            // control).
            packs.AddiOSControls(ios5DataTypes);
            packs.AddiOSControls(controlTypes);
            packs.AddiOSControls(new List<DataType> {
                Infragistics.Prototypes.IOS.Model.SegmentedControl.DataTypeInstance,
                Infragistics.Prototypes.IOS.Model.ModalMenu.DataTypeInstance,
                Infragistics.Prototypes.IOS.Model.PageControl.DataTypeInstance,
            });

            // The iOS 7 calls mirror the iOS ones. The pack-specific list uses the IOS7 model
            // types, whose names match the iOS ones but which are distinct classes.
            packs.AddiOS7Controls(ios7DataTypes);
            packs.AddiOS7Controls(controlTypes);
            packs.AddiOS7Controls(new List<DataType> {
                Infragistics.Prototypes.IOS.Model.IOS7.SegmentedControl.DataTypeInstance,
                Infragistics.Prototypes.IOS.Model.IOS7.PageControl.DataTypeInstance,
                Infragistics.Prototypes.IOS.Model.IOS7.ModalMenu.DataTypeInstance,
            });

            // Each dictionary path is registered together with this module. The iOS set comes
            // first, followed by the IOS7 folder with its own copies of colors, pickers, buttons
            // and so on.
            var resources = factory.Get<ResourceRegistry>();

            resources.Register(this, @"themes/Adorners.generic.xaml");
            resources.Register(this, @"themes/IOS.ColorsAndBrushes.xaml");
            resources.Register(this, @"themes/IOS.ActivityIndicator.xaml");
            resources.Register(this, @"themes/IOS.Badge.xaml");
            resources.Register(this, @"themes/IOS.Button.xaml");
            resources.Register(this, @"themes/IOS.ContainerList.xaml");
            resources.Register(this, @"themes/IOS.DatePicker.xaml");
            resources.Register(this, @"themes/IOS.Label.xaml");
            resources.Register(this, @"themes/IOS.Lists.xaml");
            resources.Register(this, @"themes/IOS.NavigationButton.xaml");
            resources.Register(this, @"themes/IOS.PageControl.xaml");
            resources.Register(this, @"themes/IOS.Picker.xaml");
            resources.Register(this, @"themes/IOS.Popover.xaml");
            resources.Register(this, @"themes/IOS.ProgressView.xaml");
            resources.Register(this, @"themes/IOS.SearchBar.xaml");
            resources.Register(this, @"themes/IOS.HeaderAndToolbar.xaml"); 
            resources.Register(this, @"themes/IOS.SegmentedControl.xaml");
            resources.Register(this, @"themes/IOS.Slider.xaml");
            resources.Register(this, @"themes/IOS.Switch.xaml");
            resources.Register(this, @"themes/IOS.TextField.xaml");
            resources.Register(this, @"themes/IOS.TabBar.xaml");
            resources.Register(this, @"themes/IOS.Title.xaml");
            resources.Register(this, @"themes/IOS.Link.xaml");
            resources.Register(this, @"themes/IOS.TextArea.xaml");
            resources.Register(this, @"themes/IOS.PasswordField.xaml");
            resources.Register(this, @"themes/IOS.PropertyEditorStyles.xaml");
            resources.Register(this, @"themes/IOS.PickerAdorners.xaml");
            resources.Register(this, @"themes/ActionButtons.xaml");
            resources.Register(this, @"themes/ActionSheetButtons.xaml");
            resources.Register(this, @"themes/IconButtons.xaml");
            // Images come from a Resources folder rather than themes, and are registered after
            // every iOS control style.
            resources.Register(this, @"Resources/IOS.Images.xaml");

            // The iOS 7 dictionaries live in a subfolder with an IOS7 file prefix, one per control
            // family.
            resources.Register(this, @"themes/IOS7/IOS7.ColorsAndBrushes.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.Picker.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.DatePicker.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.Popover.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.ProgressView.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.SegmentedControl.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.HeaderAndToolbar.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.Slider.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.Button.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.ActionButtons.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.NavigationButton.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.ActionSheetButtons.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.Badge.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.IconButtons.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.ActivityIndicator.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.Switch.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.Title.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.Label.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.Link.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.SearchBar.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.TextField.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.PasswordField.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.TextArea.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.PageControl.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.ContainerList.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.Lists.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.TabBar.xaml");
            resources.Register(this, @"themes/IOS7/IOS7.PickerAdorners.xaml");

            // Namespaces are taken from representative types rather than typed as strings. Given
            // the using aliases, these resolve to Infragistics.Prototypes.IOS.Model and
            // Infragistics.Prototypes.IOS.Model.IOS7, so every control in each namespace shares
            // one prefix.
            var nsControlsIOS = typeof(IOS.Button).Namespace;
            var nsControlsIOS7 = typeof(IOS7.Slider).Namespace;

            var renderServices = factory.Get<IDataRenderServices>();
            // The Default-style renderer maps the iOS namespace to the prefix IOS and the iOS 7
            // namespace to IOS7. The prefixes are set on the settings before AddStyles runs for
            // the same renderer.
            var renderer = renderServices.GetDataRenderer(RenderStyle.Default);
            StyleConverterSettings.AddPackPrefix(renderer.Settings, nsControlsIOS, "IOS");
            StyleConverterSettings.AddPackPrefix(renderer.Settings, nsControlsIOS7, "IOS7");

            // Styles are added for both binding types, so this renderer covers both packs.
            renderer.AddStyles(Bindings.DataTypeInstance);
            renderer.AddStyles(BindingsIOS7.DataTypeInstance);

            // The OS-style renderer is configured separately. Each namespace gets a Thumb primary
            // prefix plus the Default renderer's prefix as a secondary one, for example IOSThumb
            // then IOS for the iOS namespace.
            var renderer2 = renderServices.GetDataRenderer(RenderStyle.OS);

            StyleConverterSettings.AddPackPrefix(renderer2.Settings, nsControlsIOS, "IOSThumb");
            StyleConverterSettings.AddPackSecondaryPrefix(renderer2.Settings, nsControlsIOS, "IOS");
            StyleConverterSettings.AddPackPrefix(renderer2.Settings, nsControlsIOS7, "IOS7Thumb");
            StyleConverterSettings.AddPackSecondaryPrefix(renderer2.Settings, nsControlsIOS7, "IOS7");

            // Both binding types are added here too, after the primary and secondary prefixes are
            // in place.
            renderer2.AddStyles(Bindings.DataTypeInstance);
            renderer2.AddStyles(BindingsIOS7.DataTypeInstance);


            // Makes this assembly's SR resource manager available under the key SRIOS.
            factory.Get<ResourceManagerRegistry>().Register("SRIOS", SR.ResourceManager);
            // Both timeline rules are built from the ViewDesignerServices of the
            // TimelineOperationServices instance passed to the callback. Because this hook is
            // added before the edition check, it applies in every edition.
            factory.WhenCreating<TimelineOperationServices>(
                (timelineOperationServices) =>
                {
                    timelineOperationServices.RegisterRule(new ContainterListTimelineRule(timelineOperationServices.ViewDesignerServices));
                    timelineOperationServices.RegisterRule(new CompositeControlsRemoveMoveOperationTimelineRule(timelineOperationServices.ViewDesignerServices));
                    
                });

            // When this returns false, Register stops here. The iOS cell managers, control
            // initializers, editor actions, adorners, snapping and designer tasks below are then
            // never hooked up, while the packs, resources, renderer prefixes and timeline rules
            // above stay registered.
            if (!Features.IsFull())
            {
                return;
            }

            // The predicate limits these adapters and services to designer dependencies of the
            // screen and screen part documents, the ones whose designers show iOS controls.
            // Other document types never see them.
            factory.WhenCreating<DocumentDesignerDependencies>(
                (deps) => deps.DocumentType == Infragistics.Prototypes.Model.DocumentType.Page || deps.DocumentType == Infragistics.Prototypes.Model.DocumentType.ScreenPart,
                (deps) =>
                {
                    // Each Adapt<T>().With<M>(configure) pairs a model type with a cell manager; a
                    // null argument means the manager is used without extra settings. Several
                    // types share one manager, for example Label, Title and Link all use
                    // LabelCellManager, and the action, action sheet and navigation buttons share
                    // ButtonCellManager.
                    deps.Adapt<IOS.ActionButton>().With<ButtonCellManager>(null);
                    deps.Adapt<IOS.ActionSheetButton>().With<ButtonCellManager>(null);
                    // AcceptsReturn is turned on for this button's RoundedButtonCellManager; the
                    // plain ButtonCellManager types above get no such setting.
                    deps.Adapt<IOS.Button>().With<RoundedButtonCellManager>(m => m.AcceptsReturn = true);
                    deps.Adapt<IOS.Header>().With<HeaderCellManager>(null);
                    deps.Adapt<IOS.Picker>().With<PickerCellManager>(null);
                    deps.Adapt<IOS.Label>().With<LabelCellManager>(null);
                    deps.Adapt<IOS.Title>().With<LabelCellManager>(null);
                    deps.Adapt<IOS.Link>().With<LabelCellManager>(null);
                    deps.Adapt<IOS.NavigationButton>().With<ButtonCellManager>(null);
                    deps.Adapt<IOS.ProgressView>().With<ProgressBarCellManager>(null);
                    // The iOS slider uses a ThumbSize of 22; the iOS 7 slider below uses 28 with
                    // the same manager class.
                    deps.Adapt<IOS.Slider>().With<SliderCellManager>(m => m.ThumbSize = 22);
                    deps.Adapt<IOS.SearchBar>().With<SearchBarCellManager>(null);
                    deps.Adapt<IOS.Stepper>().With<StepperCellManager>(null);
                    // EnableTexts is set only for the iOS switch; the iOS 7 switch is registered
                    // with null.
                    deps.Adapt<IOS.Switch>().With<SwitchCellManager>(m => m.EnableTexts = true);
                    deps.Adapt<IOS.TextField>().With<TextBoxCellManager>(null);
                    deps.Adapt<IOS.SegmentedControlButtons>().With<SegmentedControlButtonsCellManager>(null);
                    deps.Adapt<IOS.SegmentedToggle>().With<SegmentedToggleCellManager>(null);
                    deps.Adapt<IOS.PageControlButtons>().With<PageControlButtonsCellManager>(null);
                    deps.Adapt<IOS.ContainerList>().With<ContainerListCellManager>(null);
                    deps.Adapt<IOS.ContentList>().With<ListCellManager>(null);
                    deps.Adapt<IOS.AdvancedSettings>().With<ListCellManager>(null);
                    deps.Adapt<IOS.Settings>().With<ListCellManager>(null);
                    deps.Adapt<IOS.Badge>().With<BadgeCellManager>(null);
                    deps.Adapt<IOS.TabBar>().With<TabBarCellManager>(null);
                    // TextArea and TextField share TextBoxCellManager. Only the text area sets
                    // AcceptsReturn and OverflowsHeight, which is what separates the multi-line
                    // control from the single-line one.
                    deps.Adapt<IOS.TextArea>().With<TextBoxCellManager>(m => { m.AcceptsReturn = true; m.OverflowsHeight = true; });
                    deps.Adapt<IOS.PasswordField>().With<PasswordBoxCellManager>(null);
                    deps.Adapt<IOS.Popover>().With<PopoverCellManager>(null);

                    // The fully qualified names here resolve to the same types as the IOS7 alias.
                    // Most iOS 7 types reuse the shared managers, while segmented toggle,
                    // segmented control buttons, page control buttons, picker and tab bar use the
                    // Peers.IOS7 variants.
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.Slider>().With<SliderCellManager>(m => m.ThumbSize = 28);
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.ProgressView>().With<ProgressBarCellManager>(null);
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.SegmentedToggle>().With<Peers.IOS7.SegmentedToggleCellManager>(null);
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.SegmentedControlButtons>().With<Peers.IOS7.SegmentedControlButtonsCellManager>(null);
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.Header>().With<HeaderCellManager>(null);
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.Button>().With<RoundedButtonCellManager>(m => m.AcceptsReturn = true);
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.ActionButton>().With<ButtonCellManager>(null);
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.NavigationButton>().With<ButtonCellManager>(null);
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton>().With<ButtonCellManager>(null);
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.Badge>().With<BadgeCellManager>(null);
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.Switch>().With<SwitchCellManager>(null);
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.Label>().With<LabelCellManager>(null);
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.Title>().With<LabelCellManager>(null);
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.Link>().With<LabelCellManager>(null);
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.SearchBar>().With<SearchBarCellManager>(null);
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.TextField>().With<TextBoxCellManager>(null);
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.PasswordField>().With<PasswordBoxCellManager>(null);
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.TextArea>().With<TextBoxCellManager>(m => { m.AcceptsReturn = true; m.OverflowsHeight = true; });
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.PageControlButtons>().With<Peers.IOS7.PageControlButtonsCellManager>(null);
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.Settings>().With<ListCellManager>(null);
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.ContentList>().With<ListCellManager>(null);
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.Picker>().With<Peers.IOS7.PickerCellManager>(null);
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings>().With<ListCellManager>(null);
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.TabBar>().With<Peers.IOS7.TabBarCellManager>(null);
                    deps.Adapt<Infragistics.Prototypes.IOS.Model.IOS7.Popover>().With<PopoverCellManager>(null);

                    // These are a second kind of adaptation: To<IRootContainer>() binds an
                    // interface implementation instead of a cell manager. Popovers, tab bar items
                    // and container list items in both packs are given root container
                    // implementations this way.
                    deps.Adapt<IOS7.Popover>().To<IRootContainer>().With<PopoverRootContainer>();
                    deps.Adapt<IOS.Popover>().To<IRootContainer>().With<PopoverRootContainer>();
                    deps.Adapt<IOS7.TabBarItem>().To<IRootContainer>().With<TabBarItemRootContainer>();
                    deps.Adapt<IOS.TabBarItem>().To<IRootContainer>().With<TabBarItemRootContainer>();
                    deps.Adapt<ContainerListItem>().To<IRootContainer>().With<ContainerListItemRootContainer>();

                    // The iOS 7 popover also gets ViewElementDesignPeer, beside the
                    // PopoverCellManager it was given above.
                    deps.Adapt<IOS7.Popover>().With<ViewElementDesignPeer>(null);

                    // Both services are registered on the per-document dependencies, so each
                    // screen or screen part designer gets them through its own deps.
                    deps.RegisterService<PackConverter>();
                    deps.RegisterService<PickerServices>();

                    // The factory is captured by the closure. ControlInitServices is fetched when
                    // an IMetadataService is created for a screen or screen part document, not when
                    // Register runs.
                    deps.WhenCreating<IMetadataService>(s =>
                    {
                        ToolboxMetadataHelper.LoadMetadata(s, factory.Get<ControlInitServices>());
                    });
            });

            // Registers creation-time initializers keyed by DataType, with a new initializer
            // object for each registration. HeaderInit, ToolbarInit, PageControlInit,
            // SegmentedControlInit and TabBarInit serve both packs, while ContentList, ModalMenu,
            // AdvancedSettings and Settings use ControlInit.IOS7 variants for iOS 7.
            factory.WhenCreating<ControlInitServices>(
                (initServices) =>
                {
                    initServices.RegisterInitializingActions(IOS.ContainerListItem.DataTypeInstance, new ContainerListItemInit());
                    initServices.RegisterInitializingActions(IOS.PageControl.DataTypeInstance, new PageControlInit());
                    initServices.RegisterInitializingActions(IOS.SegmentedControl.DataTypeInstance, new SegmentedControlInit());
                    initServices.RegisterInitializingActions(IOS.Header.DataTypeInstance, new HeaderInit());
                    initServices.RegisterInitializingActions(IOS.Toolbar.DataTypeInstance, new ToolbarInit());
                    initServices.RegisterInitializingActions(IOS.ScopeBar.DataTypeInstance, new ScopeBarInit());
                    initServices.RegisterInitializingActions(IOS.ModalMenu.DataTypeInstance, new ModalMenuInit());
                    initServices.RegisterInitializingActions(IOS.TabBar.DataTypeInstance, new TabBarInit());
                    initServices.RegisterInitializingActions(IOS.ContentList.DataTypeInstance, new ContentListInit());
                    initServices.RegisterInitializingActions(IOS.NavigationButton.DataTypeInstance, new NavigationButtonInit());
                    initServices.RegisterInitializingActions(IOS.ActionButton.DataTypeInstance, new ActionButtonInit());
                    initServices.RegisterInitializingActions(IOS.AdvancedSettings.DataTypeInstance, new AdvancedSettingsInit());

                    //Load default theme
                    initServices.RegisterTheme("BlackOpaque", GetDictionary("/Infragistics.Prototypes.IOS.Design;component/themes/IOS.ColorsAndBrushesBlackOpaque.xaml"));
                    // Each theme name maps to a dictionary loaded by GetDictionary right here, so
                    // all four are read and parsed each time this callback runs, before any theme
                    // is chosen.
                    initServices.RegisterTheme("BlackTranslucent", GetDictionary("/Infragistics.Prototypes.IOS.Design;component/themes/IOS.ColorsAndBrushesBlackTranslucent.xaml"));
                    initServices.RegisterTheme("Blue", GetDictionary("/Infragistics.Prototypes.IOS.Design;component/themes/IOS.ColorsAndBrushesBlue.xaml"));
                    initServices.RegisterTheme("BrightBlue", GetDictionary("/Infragistics.Prototypes.IOS.Design;component/themes/IOS.ColorsAndBrushesBrightBlue.xaml"));
                    // The default is given by name and has to match one of the four names
                    // registered just above; Blue is one of them.
                    initServices.SetDefaultTheme("Blue");

                    // iOS 7 initializers are registered after the theme setup.
                    // ActionSheetButtonInit and Settings appear only in the iOS 7 list.
                    initServices.RegisterInitializingActions(IOS7.ActionSheetButton.DataTypeInstance, new ActionSheetButtonInit());
                    initServices.RegisterInitializingActions(IOS7.Toolbar.DataTypeInstance, new ToolbarInit());
                    initServices.RegisterInitializingActions(IOS7.Header.DataTypeInstance, new HeaderInit());
                    initServices.RegisterInitializingActions(IOS7.PageControl.DataTypeInstance, new PageControlInit());
                    initServices.RegisterInitializingActions(IOS7.ContentList.DataTypeInstance, new ControlInit.IOS7.ContentListInit());
                    initServices.RegisterInitializingActions(IOS7.ModalMenu.DataTypeInstance, new ControlInit.IOS7.ModalMenuInit());
                    initServices.RegisterInitializingActions(IOS7.SegmentedControl.DataTypeInstance, new SegmentedControlInit());
                    initServices.RegisterInitializingActions(IOS7.TabBar.DataTypeInstance, new TabBarInit());
                    initServices.RegisterInitializingActions(IOS7.AdvancedSettings.DataTypeInstance, new ControlInit.IOS7.AdvancedSettingsInit());
                    initServices.RegisterInitializingActions(IOS7.Settings.DataTypeInstance, new ControlInit.IOS7.SettingsInit());
                });

            // Each RegisterActions call pairs a DataType with a factory delegate rather than with
            // a list. Every call of the delegate builds a new list of new action objects, all
            // sharing editActionServices.Services.
            factory.WhenCreating<EditActionsServices>(
                (editActionServices) =>
                {
                    // Page control buttons get the most actions: add several images, add one item,
                    // and edit the content with the page control caption from SR.
                    editActionServices.RegisterActions(
                        PageControlButtons.DataTypeInstance,
                        () => new List<EditorAction>
                        {
                              new AddMultipleImagesAction(editActionServices.Services),
                              new AddItemEditorAction(editActionServices.Services),
                              new EditContainerListContentAction(editActionServices.Services, SR.EditPageControlContent)
                        });

                    editActionServices.RegisterActions(
                        PageControlContent.DataTypeInstance,
                        () => new List<EditorAction>
                        {
                            new AddMultipleImagesAction(editActionServices.Services),
                            new EditItemsControlSelectedElementAction(editActionServices.Services, SR.EditPageControlContent)
                        });
                    // Item-level types such as page control items, button bar items, picker items
                    // and tab bar items get RemoveItemEditorAction, while their parent controls
                    // get AddItemEditorAction.
                    editActionServices.RegisterActions(
                        PageControlItem.DataTypeInstance,
                        () => new List<EditorAction>
                        {
                            new RemoveItemEditorAction(editActionServices.Services),
                        });

                    editActionServices.RegisterActions(
                        IOS.ButtonBarItem.DataTypeInstance,
                        () => new List<EditorAction>
                        {
                            new RemoveItemEditorAction(editActionServices.Services),
                        });

                    editActionServices.RegisterActions(
                        IOS.TabBar.DataTypeInstance,
                        () => new List<EditorAction>
                        {
                            new AddItemEditorAction(editActionServices.Services),
                            new EditItemsControlSelectedElementAction(editActionServices.Services, SR.EditTabItemContent)
                        });

                    // Tab bar items can have their icon set in addition to being removed.
                    editActionServices.RegisterActions(
                        IOS.TabBarItem.DataTypeInstance,
                        () => new List<EditorAction>
                        {
                            new SetTabBarIconAction(editActionServices.Services),
                            new RemoveItemEditorAction(editActionServices.Services),
                        });

                    editActionServices.RegisterActions(
                        SegmentedControlButtons.DataTypeInstance,
                        () => new List<EditorAction>
                            {
                                new AddItemEditorAction(editActionServices.Services),
                                new EditContainerListContentAction(editActionServices.Services, SR.EditSegmentedControlContent)
                            });

                    editActionServices.RegisterActions(
                        SegmentedControlContent.DataTypeInstance,
                        () => new List<EditorAction>
                        {
                            new EditItemsControlSelectedElementAction(editActionServices.Services, SR.EditSegmentedControlContent)
                        });

                    editActionServices.RegisterActions(
                        SegmentedToggle.DataTypeInstance,
                        () => new List<EditorAction>
                        {
                            new AddItemEditorAction(editActionServices.Services),
                        });

                    editActionServices.RegisterActions(
                        SegmentedToggleItem.DataTypeInstance,
                        () => new List<EditorAction>
                            {
                                new RemoveItemEditorAction(editActionServices.Services),
                                new SetSegmentedToggleItemIconAction(editActionServices.Services),
                            });

                    // Pickers combine adding a picker item with automatic sizing; the iOS 7 picker
                    // below gets the same pair.
                    editActionServices.RegisterActions(
                        IOS.Picker.DataTypeInstance,
                        () => new List<EditorAction>
                            {
                                new AddPickerItemAction(editActionServices.Services), 
                                new AutoSizeEditorAction(editActionServices.Services)
                            });

                    editActionServices.RegisterActions(
                        IOS.PickerItem.DataTypeInstance,
                        () => new List<EditorAction>
                            {
                                new RemoveItemEditorAction(editActionServices.Services)
                            });

                    // Popovers edit their contained elements, using the popover caption from SR.
                    editActionServices.RegisterActions(
                        IOS.Popover.DataTypeInstance,
                        () => new List<EditorAction>
                        {
                            new EditContainerElementsEditorAction(editActionServices.Services, SR.EditPopoverContent)
                        });

                    // Shared factory for template-based list controls: editing the item template
                    // and adding an item. It is registered for Settings, AdvancedSettings and
                    // ContentList in both packs, and each call still returns a new list.
                    Func<List<EditorAction>> templateAndContentActions = () => new List<EditorAction>
                            {
                                new EditItemsControlTemplateEditorAction(editActionServices.Services),
                                new AddItemEditorAction(editActionServices.Services)
                            };

                    editActionServices.RegisterActions(
                        IOS.Settings.DataTypeInstance,
                        templateAndContentActions);

                    editActionServices.RegisterActions(
                        IOS.AdvancedSettings.DataTypeInstance,
                        templateAndContentActions);

                    editActionServices.RegisterActions(
                        IOS.ContentList.DataTypeInstance,
                        templateAndContentActions);

                    // register edit actions for label types
                    var labelActions = new Func<List<EditorAction>>(() => new List<EditorAction>
                                                {
                                                    new AutoSizeEditorAction(editActionServices.Services),
                                                });

                    // Both date pickers receive the same AutoSize-only actions as the text
                    // controls. The iOS 7 Title and Label are registered further down with this
                    // same delegate.
                    editActionServices.RegisterActions(IOS.Title.DataTypeInstance, labelActions);
                    editActionServices.RegisterActions(IOS.Label.DataTypeInstance, labelActions);
                    editActionServices.RegisterActions(IOS.Link.DataTypeInstance, labelActions);
                    editActionServices.RegisterActions(IOS7.Link.DataTypeInstance, labelActions);
                    editActionServices.RegisterActions(IOS.DatePicker.DataTypeInstance, labelActions);
                    editActionServices.RegisterActions(IOS7.DatePicker.DataTypeInstance, labelActions);

                    // register edit actions for IOS 7

                    editActionServices.RegisterActions(
                        IOS7.Picker.DataTypeInstance,
                        () => new List<EditorAction>
                            {
                                new AddPickerItemAction(editActionServices.Services), 
                                new AutoSizeEditorAction(editActionServices.Services)
                            });

                    editActionServices.RegisterActions(
                        IOS7.PickerItem.DataTypeInstance,
                        () => new List<EditorAction>
                            {
                                new RemoveItemEditorAction(editActionServices.Services)
                            });

                    // The iOS 7 registrations follow the same pattern as the iOS ones, each paired
                    // with the IOS7 model type of the same name.
                    editActionServices.RegisterActions(
                        IOS7.SegmentedToggle.DataTypeInstance,
                        () => new List<EditorAction>
                        {
                            new AddItemEditorAction(editActionServices.Services),
                        });

                    editActionServices.RegisterActions(
                        IOS7.SegmentedControlContent.DataTypeInstance,
                        () => new List<EditorAction>
                        {
                            new EditItemsControlSelectedElementAction(editActionServices.Services, SR.EditSegmentedControlContent)
                        });

                    editActionServices.RegisterActions(
                        IOS7.SegmentedToggleItem.DataTypeInstance,
                        () => new List<EditorAction>
                            {
                                new RemoveItemEditorAction(editActionServices.Services),
                                new SetSegmentedToggleItemIconAction(editActionServices.Services),
                            });

                    editActionServices.RegisterActions(
                        IOS7.SegmentedControlButtons.DataTypeInstance,
                        () => new List<EditorAction>
                            {
                                new AddItemEditorAction(editActionServices.Services),
                                new EditContainerListContentAction(editActionServices.Services, SR.EditSegmentedControlContent)
                            });

                    editActionServices.RegisterActions(
                        IOS7.PageControlContent.DataTypeInstance,
                        () => new List<EditorAction>
                        {
                              new AddMultipleImagesAction(editActionServices.Services),
                              new EditItemsControlSelectedElementAction(editActionServices.Services, SR.EditPageControlContent)
                        });

                    editActionServices.RegisterActions(
                        IOS7.PageControlItem.DataTypeInstance,
                        () => new List<EditorAction>
                        {
                            new RemoveItemEditorAction(editActionServices.Services),
                        });

                    editActionServices.RegisterActions(
                        IOS7.PageControlButtons.DataTypeInstance,
                        () => new List<EditorAction>
                        {
                            new AddMultipleImagesAction(editActionServices.Services),
                            new AddItemEditorAction(editActionServices.Services),
                            new EditContainerListContentAction(editActionServices.Services, SR.EditPageControlContent)
                        });

                    editActionServices.RegisterActions(
                        IOS7.Settings.DataTypeInstance,
                        templateAndContentActions);

                    editActionServices.RegisterActions(
                        IOS7.AdvancedSettings.DataTypeInstance,
                        templateAndContentActions);

                    editActionServices.RegisterActions(
                        IOS7.ContentList.DataTypeInstance,
                        templateAndContentActions);

                    editActionServices.RegisterActions(
                        IOS7.TabBar.DataTypeInstance,
                        () => new List<EditorAction>
                        {
                            new AddItemEditorAction(editActionServices.Services),
                            new EditItemsControlSelectedElementAction(editActionServices.Services, SR.EditTabItemContent)
                        });

                    editActionServices.RegisterActions(
                        IOS7.TabBarItem.DataTypeInstance,
                        () => new List<EditorAction>
                        {
                            new SetTabBarIconAction(editActionServices.Services),
                            new RemoveItemEditorAction(editActionServices.Services),
                        });

                    // Uses the same labelActions delegate created above, so iOS 7 Title and Label
                    // behave like their iOS counterparts.
                    editActionServices.RegisterActions(IOS7.Title.DataTypeInstance, labelActions);
                    editActionServices.RegisterActions(IOS7.Label.DataTypeInstance, labelActions);

                    editActionServices.RegisterActions(
                        IOS7.Popover.DataTypeInstance,
                        () => new List<EditorAction>
                        {
                            new EditContainerElementsEditorAction(editActionServices.Services, SR.EditPopoverContent)
                        });
                });

            // Attaches adorner providers as FeatureAttribute metadata per model type. The
            // unqualified provider names resolve through the Adorners using, while the fully
            // qualified names pick the providers in the Adorners.IOS7 namespace for the iOS 7 date
            // picker and picker.
            factory.WhenCreating<ViewDesignerMetadata>(
                (metadata) =>
                {
                    metadata.MetadataStore.AddTypeMetadata(typeof(IOS.Popover), new DesignerAttribute[]
                    {
                        new FeatureAttribute(typeof(PopoverAdornerProvider)),
                    });

                    metadata.MetadataStore.AddTypeMetadata(typeof(IOS.DatePicker), new DesignerAttribute[]
                    {
                        new FeatureAttribute(typeof(DatePickerAdornerProvider)),
                    });
                    
                    metadata.MetadataStore.AddTypeMetadata(typeof(IOS.Picker), new DesignerAttribute[]
                    {
                        new FeatureAttribute(typeof(PickerAdornerProvider)),
                    });
                    
                    metadata.MetadataStore.AddTypeMetadata(typeof(IOS7.DatePicker), new DesignerAttribute[]
                    {
                        new FeatureAttribute(typeof(Infragistics.Prototypes.IOS.Design.Adorners.IOS7.DatePickerAdornerProvider)),
                    });

                    metadata.MetadataStore.AddTypeMetadata(typeof(IOS7.Picker), new DesignerAttribute[]
                    {
                        new FeatureAttribute(typeof(Infragistics.Prototypes.IOS.Design.Adorners.IOS7.PickerAdornerProvider)),
                    });
                });

            // Adds a group of iOS docking snap providers that share one condition.
            factory.WhenCreating<ViewSnapServices>(
                (ss) =>
                {
                    // The condition is a lambda over ss, so it reads the current device id and
                    // template-editing state each time it is invoked, not at registration. It
                    // holds only when the device counts as iOS and no template is being edited.
                    var sp = new SnapConditionalProviders(() => Devices.IsIOS(ss.Services.PageViewportServices.CurrentDevice.Id) && !ss.Services.TemplateEditorServices.IsEditingTemplate);
                    // The header/toolbar and modal menu providers take ss.Services; the button and
                    // tab bar providers are created without arguments. They are added in this
                    // order to the group.
                    sp.Providers.Add(new IOSDockingHeaderToolbar(ss.Services));
                    sp.Providers.Add(new IOSDockingButtons());
                    sp.Providers.Add(new IOSDockingTabBar());
                    sp.Providers.Add(new IOSDockingModalMenu(ss.Services));
                    ss.ConditionalProviders.Add(sp);
                });

            // Adds the container list item-selection task type to the main tool of each
            // ViewDesignerServices instance passed to the callback.
            factory.WhenCreating<ViewDesignerServices>(
                (viewDesignerServices) =>
                {
                    viewDesignerServices.MainTool.AddTask(typeof(Tasks.ContainerListSelectEditingItemTask));
                });
        }

        /// <summary>
        /// Loads a XAML ResourceDictionary from an assembly resource path in the
        /// /Assembly;component/... form, taken as a relative Uri. The whole stream is read to a
        /// string because the string overload of XamlReader.Load is used. The as cast yields null
        /// instead of throwing when the parsed root is not a ResourceDictionary.
        /// </summary>
        private ResourceDictionary GetDictionary(string path)
        {
            var resourceStreamInfo = Application.GetResourceStream(new Uri(path, UriKind.Relative));

            string xaml;
            // Disposing the StreamReader also closes the resource stream it wraps, so nothing
            // stays open after ReadToEnd.
            using (var reader = new StreamReader(resourceStreamInfo.Stream))
            {
                xaml = reader.ReadToEnd();
            }

            return XamlReader.Load(xaml) as ResourceDictionary;
        }
        #endregion Methods
    }
}
