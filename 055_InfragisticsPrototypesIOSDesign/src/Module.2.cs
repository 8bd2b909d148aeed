/*
 * Registers the iOS and iOS7 design packs with the application's dependency factory: control data
 * types, XAML theme dictionaries, render-style prefixes, string resources, and per-service hooks.
 * Everything flows through Register, which pulls shared services from the factory and fills them
 * right away, then hands most other work to WhenCreating callbacks that act on a service instance
 * once the factory supplies one. A single static Module instance is shared, and RegisterModule
 * forwards to it. Registrations before the Features.IsFull check apply in every edition, while
 * design peers, initializers, edit actions, adorners, theme default, composition and snapping are
 * set up only when that check passes.
 */
namespace Infragistics.Prototypes.IOS.Design
{
    using Infragistics.Designers.Metadata;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Adapters;
    using Infragistics.Models.PropertyEditor;
    using Infragistics.Models.Presentation;
    using Infragistics.Prototypes.Activation;
    using Infragistics.Prototypes.Controls.Design.Peers;
    using Infragistics.Prototypes.Documents.Services;
    using Infragistics.Prototypes.Documents.Services.Alignment;
    using Infragistics.Prototypes.Documents.Views;
    using Infragistics.Prototypes.Documents.Views.Services;
    using Infragistics.Prototypes.Documents.Views.Services.Actions;
    using Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Data;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Platforms;
    using Infragistics.Prototypes.Services;
    using Infragistics.Prototypes.IOS.Design.Actions;
    using Infragistics.Prototypes.IOS.Design.Adorners;
    using Infragistics.Prototypes.IOS.Design.Alignment;
    using Infragistics.Prototypes.IOS.Design.ControlInitializing;
    using Infragistics.Prototypes.IOS.Design.Converter;
    using Infragistics.Prototypes.IOS.Design.Controls;
    using Infragistics.Prototypes.IOS.Design.Peers;
    using Infragistics.Prototypes.IOS.Design.Properties;
    using Infragistics.Prototypes.IOS.Design.Services;
    using Infragistics.Prototypes.IOS.Design.Timeline;
    using Infragistics.Prototypes.IOS.Model;
    using Infragistics.Prototypes.IOS.Properties;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Markup;
    using System.Windows.Resources;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Controls.Shapes;
    using Infragistics.Prototypes.Controls.Design.Properties;




    /// <summary>
    /// Module entry point for the iOS design pack; it holds no instance state, so the one shared
    /// instance created at type initialization is enough for all callers.
    /// </summary>
    public class Module : IModule
    {
        /// <summary>
        /// Exposes the shared singleton as IModule so code in this assembly (for example a resource
        /// registry that takes the module as owner) can refer to the same object that performed
        /// registration.
        /// </summary>
        internal static IModule Instance
        {
            get { return _Instance; }
        }

        /// <summary>
        /// Static entry that routes registration through the shared instance, so the same Module
        /// object is the one passed as owner to the resource registry below.
        /// </summary>
        public static void RegisterModule(DependenciesFactory factory)
        {
            _Instance.Register(factory);
        }

        ///<inheritdoc />
        public void Register(DependenciesFactory factory)
        {
            // The pack manager is fetched once and filled in two groups: the iOS pack first, then
            // the iOS7 pack, with some data types shared by both.
            PackManager packManager = factory.Get<PackManager>();

            // Lazily evaluated query: for each DataBindings member of the iOS Bindings data type
            // (the true argument is passed through to GetMembers), the catalog is asked for the
            // DataType of its SourceType; nothing is looked up until AddiOSControls enumerates the
            // sequence.
            packManager.AddiOSControls(
                from db in Bindings.DataTypeInstance.GetMembers<DataBindings>(true) select DataTypeCatalog.GetDataType(db.SourceType)
            );

            // Nineteen shapes, mocks and generic controls that are common to both platforms; the
            // same list object is handed to the iOS pack here and to the iOS7 pack further down,
            // so editing it changes both toolboxes.
            var units = new List<DataType>
            {
                Image.DataTypeInstance,
                Note.DataTypeInstance,
                Callout.DataTypeInstance,
                Arrow.DataTypeInstance,
                Triangle.DataTypeInstance,
                Line.DataTypeInstance,
                Rectangle.DataTypeInstance,
                Ellipse.DataTypeInstance,
                Polyline.DataTypeInstance,
                VideoPlayerMock.DataTypeInstance,
                GaugeMock.DataTypeInstance,
                ChartMock.DataTypeInstance,
                MapMock.DataTypeInstance,
                WebCamMock.DataTypeInstance,
                CoverFlowMock.DataTypeInstance,
                Icon.DataTypeInstance,
                HotSpot.DataTypeInstance,
                ContainerBox.DataTypeInstance,
                List.DataTypeInstance
            };

            packManager.AddiOSControls(units);
            // Composite iOS controls added on their own; their iOS7 counterparts are added
            // separately below from the IOS.Model.IOS7 namespace rather than reusing these types.
            packManager.AddiOSControls(new List<DataType>
                {
                    SegmentedControl.DataTypeInstance,
                    ModalMenu.DataTypeInstance,
                    PageControl.DataTypeInstance,
                });

            // Same lazy binding-to-DataType query as for iOS, but over the iOS7 binding set, so
            // the iOS7 pack gets its own platform-specific controls.
            packManager.AddiOS7Controls(
                from db in BindingsIOS7.DataTypeInstance.GetMembers<DataBindings>(true) select DataTypeCatalog.GetDataType(db.SourceType));

            // Reuses the shared units list, so the iOS7 pack gets the same nineteen common types
            // as the iOS pack.
            packManager.AddiOS7Controls(units);

            // iOS7-specific versions of segmented control, page control and modal menu replace the
            // iOS ones in the iOS7 pack.
            packManager.AddiOS7Controls(new List<DataType>
                                            {
                                                IOS.Model.IOS7.SegmentedControl.DataTypeInstance,
                                                IOS.Model.IOS7.PageControl.DataTypeInstance,
                                                IOS.Model.IOS7.ModalMenu.DataTypeInstance
                                            });

            // Every XAML dictionary is registered with this module as owner, using paths relative
            // to this assembly; the iOS set comes first and the iOS7 set, all under themes/IOS7,
            // follows. The brush dictionary heads each group.
            var resRegistry = factory.Get<ResourceRegistry>();
            resRegistry.Register(this, "themes/IOS.ColorsAndBrushes.xaml");
            resRegistry.Register(this, "themes/IOS.ActivityIndicator.xaml");
            resRegistry.Register(this, "themes/IOS.Badge.xaml");
            resRegistry.Register(this, "themes/IOS.Button.xaml");
            resRegistry.Register(this, "themes/IOS.ContainerList.xaml");
            resRegistry.Register(this, "themes/IOS.DatePicker.xaml");
            resRegistry.Register(this, "themes/IOS.Label.xaml");
            resRegistry.Register(this, "themes/IOS.Lists.xaml");
            resRegistry.Register(this, "themes/IOS.NavigationButton.xaml");
            resRegistry.Register(this, "themes/IOS.PageControl.xaml");
            resRegistry.Register(this, "themes/IOS.Picker.xaml");
            resRegistry.Register(this, "themes/IOS.Popover.xaml");
            resRegistry.Register(this, "themes/IOS.ProgressView.xaml");
            resRegistry.Register(this, "themes/IOS.SearchBar.xaml");
            resRegistry.Register(this, "themes/IOS.HeaderAndToolbar.xaml");
            resRegistry.Register(this, "themes/IOS.SegmentedControl.xaml");
            resRegistry.Register(this, "themes/IOS.Slider.xaml");
            resRegistry.Register(this, "themes/IOS.Switch.xaml");
            resRegistry.Register(this, "themes/IOS.TextField.xaml");
            resRegistry.Register(this, "themes/IOS.TabBar.xaml");
            resRegistry.Register(this, "themes/IOS.Title.xaml");
            resRegistry.Register(this, "themes/IOS.Link.xaml");
            resRegistry.Register(this, "themes/IOS.TextArea.xaml");
            resRegistry.Register(this, "themes/IOS.PasswordField.xaml");
            resRegistry.Register(this, "themes/IOS.PropertyEditorStyles.xaml");
            resRegistry.Register(this, "themes/IOS.PickerAdorners.xaml");
            resRegistry.Register(this, "themes/ActionButtons.xaml");
            resRegistry.Register(this, "themes/ActionSheetButtons.xaml");
            resRegistry.Register(this, "themes/IconButtons.xaml");
            resRegistry.Register(this, "Resources/IOS.Images.xaml");

            // iOS7 dictionaries; only the controls that look different on iOS7 have a file here,
            // so shapes and other shared items rely on the iOS dictionaries above.
            resRegistry.Register(this, "themes/IOS7/IOS7.ColorsAndBrushes.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.Picker.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.DatePicker.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.Popover.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.ProgressView.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.SegmentedControl.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.HeaderAndToolbar.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.Slider.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.Button.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.ActionButtons.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.NavigationButton.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.ActionSheetButtons.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.Badge.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.IconButtons.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.ActivityIndicator.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.Switch.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.Title.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.Label.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.Link.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.SearchBar.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.TextField.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.PasswordField.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.TextArea.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.PageControl.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.ContainerList.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.Lists.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.TabBar.xaml");
            resRegistry.Register(this, "themes/IOS7/IOS7.PickerAdorners.xaml");

            // Two renderers are configured: the preview renderer and the main iOS renderer, each
            // given namespace prefixes and style bindings.
            var dataRenderServices = factory.Get<IDataRenderServices>();
            // The namespace string is taken from a real model type rather than written out, so it
            // stays correct if the model namespace is renamed.
            string namespaceIOS = typeof (global::Infragistics.Prototypes.IOS.Model.Button).Namespace;
            
            #region IOS Preview DataRender
            DataRenderer dataRendererIOSPreview = dataRenderServices.GetDataRenderer(RenderStyle.IOSPreview);
            // Preview pairs the iOS model namespace with the primary prefix IOSPreview and a
            // secondary prefix IOS; only the iOS Bindings styles are added to it, so iOS7 types
            // get no preview styles here.
            Infragistics.Prototypes.Model.Views.StyleConverterSettings.AddPackPrefix(dataRendererIOSPreview.Settings, namespaceIOS, "IOSPreview");
            Infragistics.Prototypes.Model.Views.StyleConverterSettings.AddPackSecondaryPrefix(dataRendererIOSPreview.Settings, namespaceIOS, "IOS");
            dataRendererIOSPreview.AddStyles(Bindings.DataTypeInstance);
            #endregion

            #region IOS DataRender
            DataRenderer dataRendererIOS = dataRenderServices.GetDataRenderer(RenderStyle.IOS);
            // The main iOS renderer maps the iOS model namespace to IOS and, separately, the iOS7
            // model namespace (taken from the iOS7 Slider type) to IOS7, then receives styles from
            // both binding sets.
            Infragistics.Prototypes.Model.Views.StyleConverterSettings.AddPackPrefix(dataRendererIOS.Settings, namespaceIOS, "IOS");
            String namespaceIOS7 = typeof(global::Infragistics.Prototypes.IOS.Model.IOS7.Slider).Namespace;
            Infragistics.Prototypes.Model.Views.StyleConverterSettings.AddPackPrefix(dataRendererIOS.Settings, namespaceIOS7, "IOS7");
            dataRendererIOS.AddStyles(Bindings.DataTypeInstance);
            dataRendererIOS.AddStyles(BindingsIOS7.DataTypeInstance);
            #endregion

            var resourceManagerRegistry = factory.Get<ResourceManagerRegistry>();
            // The SR resource manager is published under the key SRIOS, so anything resolving
            // strings through the registry must use that exact key.
            resourceManagerRegistry.Register("SRIOS", SR.ResourceManager);

            // Timeline rules are attached to each TimelineOperationServices the factory supplies;
            // this comes before the edition check, so both rules apply in every edition. Each rule
            // receives that service's ViewDesignerServices.
            factory.WhenCreating<TimelineOperationServices>(timelineOperationServices =>
            {
                timelineOperationServices.RegisterRule(new ContainterListTimelineRule(timelineOperationServices.ViewDesignerServices));
                timelineOperationServices.RegisterRule(new CompositeControlsRemoveMoveOperationTimelineRule(timelineOperationServices.ViewDesignerServices));
            });

            // Editions where IsFull is false stop here and keep only the control packs,
            // dictionaries, renderers, strings and timeline rules registered above.
            if (!Features.IsFull())
                return;

            // Maps each model type to the cell manager that draws and edits it on the design
            // surface; the optional lambda configures the manager, for example Button and TextArea
            // accept Return, and TextArea also overflows its height.
            factory.WhenCreating<ControlDesignPeerFactory>(f =>
            {
                f.Register<ActionButton, ButtonCellManager>();
                f.Register<ActionSheetButton, ButtonCellManager>();
                        
                f.Register<Model.Button, RoundedButtonCellManager>(m => m.AcceptsReturn = true);
                
                f.Register<Header, HeaderCellManager>();
                f.Register<Picker, PickerCellManager>();

                f.Register<Label, LabelCellManager>();
                f.Register<Title, LabelCellManager>();
                f.Register<Link, LabelCellManager>();

                f.Register<NavigationButton, ButtonCellManager>();
                f.Register<ProgressView, ProgressBarCellManager>();
                // The iOS slider thumb is set to 22, while the iOS7 slider below uses 28, so both
                // share SliderCellManager but differ in thumb size.
                f.Register<Model.Slider, SliderCellManager>(m => m.ThumbSize = 22);
                f.Register<SearchBar, SearchBarCellManager>();
                f.Register<Stepper, StepperCellManager>();
                // Only the iOS switch turns on EnableTexts; the iOS7 switch registration below
                // passes no configuration.
                f.Register<Switch, SwitchCellManager>(m => m.EnableTexts = true);
                f.Register<TextField, TextBoxCellManager>();
                f.Register<SegmentedControlButtons, SegmentedControlButtonsCellManager>();
                f.Register<SegmentedToggle, SegmentedToggleCellManager>();
                f.Register<PageControlButtons, PageControlButtonsCellManager>();
                f.Register<ContainerList, ContainerListCellManager>();
                f.Register<ContentList, ListCellManager>();
                f.Register<AdvancedSettings, ListCellManager>();
                f.Register<Settings, ListCellManager>();
                f.Register<Badge, BadgeCellManager>();
                f.Register<TabBar, TabBarCellManager>();
                f.Register<Model.TextArea, TextBoxCellManager>(m => { m.AcceptsReturn = true; m.OverflowsHeight = true; });
                f.Register<Model.PasswordField, PasswordBoxCellManager>();

                // iOS7 registrations: most reuse the shared cell managers, while segmented toggle,
                // segmented buttons, page control buttons, picker and tab bar use the Peers.IOS7
                // variants.
                f.Register<Model.IOS7.Slider, SliderCellManager>(m => m.ThumbSize = 28);
                f.Register<Model.IOS7.ProgressView, ProgressBarCellManager>();
                //Segmented controls for IOS7
                f.Register<Model.IOS7.SegmentedToggle, Peers.IOS7.SegmentedToggleCellManager>();
                f.Register<Model.IOS7.SegmentedControlButtons, Peers.IOS7.SegmentedControlButtonsCellManager>();
                f.Register<Model.IOS7.Header, HeaderCellManager>();
                f.Register<Model.IOS7.Button, RoundedButtonCellManager>(m => m.AcceptsReturn = true);
                f.Register<Model.IOS7.ActionButton, ButtonCellManager>();
                f.Register<Model.IOS7.NavigationButton, ButtonCellManager>();
                f.Register<Model.IOS7.ActionSheetButton, ButtonCellManager>();
                f.Register<Model.IOS7.Badge, BadgeCellManager>();
                f.Register<Model.IOS7.Switch, SwitchCellManager>();
                
                f.Register<Model.IOS7.Label, LabelCellManager>();
                f.Register<Model.IOS7.Title, LabelCellManager>();
                f.Register<Model.IOS7.Link, LabelCellManager>();

                f.Register<Model.IOS7.SearchBar, SearchBarCellManager>();
                f.Register<Model.IOS7.TextField, TextBoxCellManager>();
                f.Register<Model.IOS7.PasswordField, PasswordBoxCellManager>();
                f.Register<Model.IOS7.TextArea, TextBoxCellManager>(m => { m.AcceptsReturn = true; m.OverflowsHeight = true; });
                f.Register<Model.IOS7.PageControlButtons, Peers.IOS7.PageControlButtonsCellManager>();

                f.Register<Model.IOS7.Settings, ListCellManager>();
                f.Register<Model.IOS7.ContentList, ListCellManager>();
                f.Register<Model.IOS7.Picker, Peers.IOS7.PickerCellManager>();
                f.Register<Model.IOS7.AdvancedSettings, ListCellManager>();

                f.Register<Model.IOS7.TabBar, Peers.IOS7.TabBarCellManager>();
            });

            // Attaches per-type initializing actions and named color themes to each
            // ControlInitializingServices instance.
            factory.WhenCreating<Infragistics.Prototypes.Documents.Views.Services.ControlInitializingServices>(
                initServices =>
                {
                    initServices.RegisterInitializingActions(ContainerListItem.DataTypeInstance, new ContainerListItemInitializingActions());
                    initServices.RegisterInitializingActions(PageControl.DataTypeInstance, new PageControlInitializingActions());
                    initServices.RegisterInitializingActions(SegmentedControl.DataTypeInstance, new SegmentedControlInitializingActions());
                    initServices.RegisterInitializingActions(Header.DataTypeInstance, new HeaderInitializingActions());
                    initServices.RegisterInitializingActions(Toolbar.DataTypeInstance, new ToolbarInitializingActions());
                    initServices.RegisterInitializingActions(ScopeBar.DataTypeInstance, new ScopeBarInitializingActions());
                    initServices.RegisterInitializingActions(ModalMenu.DataTypeInstance, new ModalMenuInitializingActions());
                    initServices.RegisterInitializingActions(TabBar.DataTypeInstance, new Infragistics.Prototypes.IOS.Design.ControlInitializing.TabBarInitializingActions());
                    initServices.RegisterInitializingActions(ContentList.DataTypeInstance, new ContentListInitializingActions());
                    initServices.RegisterInitializingActions(NavigationButton.DataTypeInstance, new NavigationButtonInitializingActions());
                    initServices.RegisterInitializingActions(ActionButton.DataTypeInstance, new ActionButtonInitializingActions());
                    initServices.RegisterInitializingActions(AdvancedSettings.DataTypeInstance, new AdvancedSettingsInitializingActions());

                    // Four named themes, each loaded from a separate brush dictionary in this
                    // assembly through GetDictionary; the name Blue must stay in this list because
                    // CurrentThemeServices below selects it as the default.
                    initServices.RegisterTheme("BlackOpaque", GetDictionary("/Infragistics.Prototypes.IOS.Design;component/themes/IOS.ColorsAndBrushesBlackOpaque.xaml"));
                    initServices.RegisterTheme("BlackTranslucent", GetDictionary("/Infragistics.Prototypes.IOS.Design;component/themes/IOS.ColorsAndBrushesBlackTranslucent.xaml"));
                    initServices.RegisterTheme("Blue", GetDictionary("/Infragistics.Prototypes.IOS.Design;component/themes/IOS.ColorsAndBrushesBlue.xaml"));
                    initServices.RegisterTheme("BrightBlue", GetDictionary("/Infragistics.Prototypes.IOS.Design;component/themes/IOS.ColorsAndBrushesBrightBlue.xaml"));


                    // iOS7 initializers: toolbar, header, page control, segmented control and tab
                    // bar reuse the iOS action classes, while content list and modal menu use the
                    // ControlInitializing.IOS7 variants.
                    initServices.RegisterInitializingActions(Model.IOS7.Toolbar.DataTypeInstance, new ToolbarInitializingActions());
                    initServices.RegisterInitializingActions(IOS.Model.IOS7.Header.DataTypeInstance, new HeaderInitializingActions());
                    initServices.RegisterInitializingActions(IOS.Model.IOS7.PageControl.DataTypeInstance, new PageControlInitializingActions());
                    initServices.RegisterInitializingActions(Model.IOS7.ContentList.DataTypeInstance, new ControlInitializing.IOS7.ContentListInitializingActions());
                    initServices.RegisterInitializingActions(Model.IOS7.ModalMenu.DataTypeInstance, new ControlInitializing.IOS7.ModalMenuInitializingActions());
                    initServices.RegisterInitializingActions(Model.IOS7.SegmentedControl.DataTypeInstance, new SegmentedControlInitializingActions());
                    initServices.RegisterInitializingActions(Model.IOS7.TabBar.DataTypeInstance, new TabBarInitializingActions());
                                        
                });

            // Each RegisterActions call takes a factory delegate rather than a list, so every time
            // a delegate is invoked it builds a fresh list of new action objects, and each action
            // receives editActionServices.Services as read at that moment through the closure.
            factory.WhenCreating<EditActionsServices>(editActionServices =>
            {
                // Page control buttons get both multi-image and single-item adding, whereas page
                // control content only gets multi-image adding and page control items only get
                // removal.
                editActionServices.RegisterActions(PageControlButtons.DataTypeInstance, () => new List<EditorAction> { new AddMultipleImagesAction(editActionServices.Services), new AddItemEditorAction(editActionServices.Services) });
                editActionServices.RegisterActions(PageControlContent.DataTypeInstance, () => new List<EditorAction> { new AddMultipleImagesAction(editActionServices.Services) });
                editActionServices.RegisterActions(PageControlItem.DataTypeInstance, () => new List<EditorAction> { new RemoveItemEditorAction(editActionServices.Services) });
                editActionServices.RegisterActions(ButtonBarItem.DataTypeInstance, () => new List<EditorAction> { new RemoveItemEditorAction(editActionServices.Services) });
                editActionServices.RegisterActions(IOS.Model.TabBar.DataTypeInstance, () => new List<EditorAction> { new AddItemEditorAction(editActionServices.Services) });
                editActionServices.RegisterActions(TabBarItem.DataTypeInstance, () => new List<EditorAction> { new SetTabBarIconAction(editActionServices.Services), new RemoveItemEditorAction(editActionServices.Services), });
                editActionServices.RegisterActions(SegmentedControlButtons.DataTypeInstance, () => new List<EditorAction> { new AddItemEditorAction(editActionServices.Services) });
                editActionServices.RegisterActions(SegmentedToggle.DataTypeInstance, () => new List<EditorAction> { new AddItemEditorAction(editActionServices.Services) });
                editActionServices.RegisterActions(SegmentedToggleItem.DataTypeInstance, () => new List<EditorAction> { new RemoveItemEditorAction(editActionServices.Services), new SetSegmentedToggleItemIconAction(editActionServices.Services) });
                editActionServices.RegisterActions(Picker.DataTypeInstance, () => new List<EditorAction> { new AddPickerItemAction(editActionServices.Services), new AutoSizeEditorAction(editActionServices.Services) });
                editActionServices.RegisterActions(PickerItem.DataTypeInstance, () => new List<EditorAction> { new RemoveItemEditorAction(editActionServices.Services) });

                // One delegate is shared by Settings, AdvancedSettings and ContentList on both
                // platforms; sharing it still yields separate action instances on each call.
                Func<List<EditorAction>> contentListSettings = () => new List<EditorAction> { new EditItemsControlTemplateEditorAction(editActionServices.Services), new AddItemEditorAction(editActionServices.Services) };
                editActionServices.RegisterActions(Settings.DataTypeInstance, contentListSettings);
                editActionServices.RegisterActions(AdvancedSettings.DataTypeInstance, contentListSettings);
                editActionServices.RegisterActions(ContentList.DataTypeInstance, contentListSettings);

                // Auto-size is the only action for the text-like controls and date pickers listed
                // here; pickers get auto-size together with add-item in their own lists.
                Func<List<EditorAction>> autoSize = () => new List<EditorAction> { new AutoSizeEditorAction(editActionServices.Services) };
                editActionServices.RegisterActions(Title.DataTypeInstance, autoSize);
                editActionServices.RegisterActions(Label.DataTypeInstance, autoSize);
                editActionServices.RegisterActions(Link.DataTypeInstance, autoSize); 
                editActionServices.RegisterActions(Model.IOS7.Link.DataTypeInstance, autoSize);
                editActionServices.RegisterActions(Model.DatePicker.DataTypeInstance, autoSize);
                editActionServices.RegisterActions(Model.IOS7.DatePicker.DataTypeInstance, autoSize);

                
                // iOS7 entries mirror the iOS ones above type for type, with the same action
                // choices.
                editActionServices.RegisterActions(Model.IOS7.Picker.DataTypeInstance, () => new List<EditorAction> { new AddPickerItemAction(editActionServices.Services), new AutoSizeEditorAction(editActionServices.Services) });
                editActionServices.RegisterActions(Model.IOS7.PickerItem.DataTypeInstance, () => new List<EditorAction> { new RemoveItemEditorAction(editActionServices.Services) });
                editActionServices.RegisterActions(Model.IOS7.SegmentedToggle.DataTypeInstance, () => new List<EditorAction> { new AddItemEditorAction(editActionServices.Services) });
                editActionServices.RegisterActions(Model.IOS7.SegmentedToggleItem.DataTypeInstance, () => new List<EditorAction> { new RemoveItemEditorAction(editActionServices.Services), new SetSegmentedToggleItemIconAction(editActionServices.Services) });
                editActionServices.RegisterActions(Model.IOS7.SegmentedControlButtons.DataTypeInstance, () => new List<EditorAction> { new AddItemEditorAction(editActionServices.Services) });
                editActionServices.RegisterActions(Model.IOS7.PageControlContent.DataTypeInstance, () => new List<EditorAction> { new AddMultipleImagesAction(editActionServices.Services) });
                editActionServices.RegisterActions(Model.IOS7.PageControlItem.DataTypeInstance, () => new List<EditorAction> { new RemoveItemEditorAction(editActionServices.Services) });
                editActionServices.RegisterActions(Model.IOS7.PageControlButtons.DataTypeInstance, () => new List<EditorAction> { new AddMultipleImagesAction(editActionServices.Services), new AddItemEditorAction(editActionServices.Services) });

                editActionServices.RegisterActions(Model.IOS7.Settings.DataTypeInstance, contentListSettings);
                editActionServices.RegisterActions(Model.IOS7.AdvancedSettings.DataTypeInstance, contentListSettings);
                editActionServices.RegisterActions(Model.IOS7.ContentList.DataTypeInstance, contentListSettings);
                editActionServices.RegisterActions(Model.IOS7.TabBar.DataTypeInstance, () => new List<EditorAction> { new AddItemEditorAction(editActionServices.Services) });
                editActionServices.RegisterActions(Model.IOS7.TabBarItem.DataTypeInstance, () => new List<EditorAction> { new SetTabBarIconAction(editActionServices.Services), new RemoveItemEditorAction(editActionServices.Services) });

                editActionServices.RegisterActions(Model.IOS7.Title.DataTypeInstance, autoSize);
                editActionServices.RegisterActions(Model.IOS7.Label.DataTypeInstance, autoSize);
                
            });


            // Adds a FeatureAttribute naming an adorner provider to the type metadata of five
            // types: Popover, DatePicker, Picker, and the iOS7 DatePicker and Picker, which use
            // the Adorners.IOS7 providers.
            factory.WhenCreating<ViewDesignerMetadata>(metadata =>
            {
                metadata.MetadataStore.AddTypeMetadata(typeof(Popover), new FeatureAttribute(typeof(PopoverAdornerProvider)));
                metadata.MetadataStore.AddTypeMetadata(typeof(DatePicker), new FeatureAttribute(typeof(DatePickerAdornerProvider)));
                metadata.MetadataStore.AddTypeMetadata(typeof(Picker), new FeatureAttribute(typeof(PickerAdornerProvider)));
                metadata.MetadataStore.AddTypeMetadata(typeof(IOS.Model.IOS7.DatePicker), new FeatureAttribute(typeof(Adorners.IOS7.DatePickerAdornerProvider)));
                metadata.MetadataStore.AddTypeMetadata(typeof(IOS.Model.IOS7.Picker), new FeatureAttribute(typeof(Adorners.IOS7.PickerAdornerProvider)));
            });

            factory.WhenCreating<CurrentThemeServices>(currentThemeServices =>
            {
                // Blue matches a theme name registered with ControlInitializingServices above.
                currentThemeServices.SetDefaultTheme("Blue");
            });

            // Subscribes an Initialized handler on each ViewDesignerServices instance the factory
            // supplies, so each designer gets its own PackConverter and PickerServices composed
            // into its container.
            factory.WhenCreating<ViewDesignerServices>(viewDesignerServices =>
            {
                viewDesignerServices.Initialized += (sender, args) =>
                {
                    //Composition must be done on device changed or viewDesignerServices.Initialized. Creation is not enough.
                    viewDesignerServices.ContainerServices.ComposeExportedValue<PackConverter>();
                    // PickerServices is composed in the same handler as PackConverter, so both
                    // become available at the same point.
                    viewDesignerServices.ContainerServices.ComposeExportedValue<PickerServices>();
                };
            });

            factory.WhenCreating<ViewSnapServices>(ss =>
            {
                // The condition is a lambda, so it reads the current device and template-editing
                // state each time it is evaluated; the iOS docking providers are active only while
                // an iOS device is selected and no template is being edited.
                var providersCollection = new SnapConditionalProviders(() =>
                    Devices.IsIOS(ss.Services.PlatformServices.CurrentDevice.Id)
                    && !ss.Services.TemplateEditorServices.IsEditingTemplate);

                // Four docking providers, for header/toolbar, buttons, tab bar and modal menu, are
                // built through the factory and share the one condition above.
                providersCollection.Providers.Add(factory.Create<IOSDockingHeaderToolbar>());
                providersCollection.Providers.Add(factory.Create<IOSDockingButtons>());
                providersCollection.Providers.Add(factory.Create<IOSDockingTabBar>());
                providersCollection.Providers.Add(factory.Create<IOSDockingModalMenu>());

                ss.ConditionalProviders.Add(providersCollection);
            });

            // Toolbox metadata is loaded into each MetadataService together with the
            // ControlInitializingServices obtained from the factory when the callback runs.
            factory.WhenCreating<MetadataService>(s => ToolboxMetadataHelper.LoadMetadata(s, factory.Get<ControlInitializingServices>()));
        }

        /// <summary>
        /// Method to load a resourceDictionary from source code. 
        /// Since it is impossible to use MergedDictionaries with reference to the dll, we need to do this.
        /// </summary>
        private ResourceDictionary GetDictionary(String path)
        {
            // The resource is read in full to a string first, and the string is parsed afterwards.
            string resourceContent;
            // The path is a relative pack-style URI in the form /Assembly;component/file, pointing
            // at a XAML file compiled into this assembly. The file must exist, or there is no
            // stream to read.
            StreamResourceInfo streamInfo = Application.GetResourceStream(new Uri(path, UriKind.Relative));
            // The using block disposes the reader once the content is read, before the XAML is
            // parsed.
            using (StreamReader reader = new StreamReader(streamInfo.Stream))
            {
                resourceContent = reader.ReadToEnd();
            }           
            // The as cast returns null, not an exception, when the XAML root is not a
            // ResourceDictionary, so RegisterTheme would then receive null.
            return XamlReader.Load(resourceContent) as ResourceDictionary;
        }

        /// <summary>
        /// Created once during type initialization and never replaced, so Instance and
        /// RegisterModule always act on this same object.
        /// </summary>
        private static readonly Module _Instance = new Module();
    }
}
