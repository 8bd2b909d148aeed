/*
 * Runs the Views module's startup registration and installs the device setup. The work binds
 * PackManager in the dependency factory, registers 24 page migration steps, and builds a
 * three-entry target catalog. It then builds a seven-entry device catalog whose entries point back
 * into that target catalog. Register must run the target step before the device step because
 * devices resolve their targets from the catalog object that step returns. Both catalogs are
 * handed to static setters, so they are shared process-wide alongside the static EditorMode
 * setting rather than kept on the Module instance.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Data.Serialization.Migration;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Views.Migration;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Model.Primitives;


namespace Infragistics.Prototypes.Model.Views
{
    /// <summary>
    /// Wires this module's services, page migrations, targets and preview devices into the
    /// application.
    /// </summary>
    public class Module
    {
        /// <summary>
        /// A single shared instance serves the static RegisterModule entry point.
        /// </summary>
        private static readonly Module _Instance = new Module();

        /// <summary>
        /// How every editor in the process applies and undoes operations; starts as FastUndo.
        /// </summary>
        public static EditorMode EditorMode { get; set; } = EditorMode.FastUndo;

        /// <summary> 
        /// Registers the module with the specified factory.
        /// </summary>
        /// <param name="factory">The factory.</param>
        public static void RegisterModule(DependenciesFactory factory)
        {
            // Register reads no fields of the instance, so routing through the shared instance
            // behaves the same as calling it on any Module.
            _Instance.Register(factory);
        }

        /// <summary> 
        /// Registers the module's dependencies, data migrations, targets and devices.
        /// </summary>
        /// <param name="factory">The factory.</param>
        public void Register(DependenciesFactory factory)
        {
            // AsSingleton asks the factory to resolve PackManager to one shared instance rather
            // than a new one per request.
            factory.Bind<PackManager>().AsSingleton();

            // Migrations are registered before targets and devices so documents can be upgraded
            // independently of the device catalogs.
            RegisterDataMigration();

            // The catalog is kept as a local so the exact object just installed as current is the
            // one the device step resolves targets against.
            var targets = RegisterTargets();

            // Devices look up their targets in the catalog, so targets must be registered first.
            RegisterDevices(targets);

          
        }

        /// <summary>
        /// Each step upgrades one version, and together they form an unbroken chain from an
        /// unversioned document up to version 24. A new format version needs one new step added
        /// after the last.
        /// </summary>
        public static void RegisterDataMigration()
        {
            // Steps are listed oldest first: PageTo1 starts from an unversioned page and each
            // later step's source version equals the previous step's destination. For example,
            // Page1To2 picks up where PageTo1 leaves off.
            DataMigration.Register(new PageTo1());
            DataMigration.Register(new Page1To2());
            DataMigration.Register(new Page2To3());
            DataMigration.Register(new Page3To4());
            DataMigration.Register(new Page4To5());
            DataMigration.Register(new Page5To6());
            DataMigration.Register(new Page6To7());
            DataMigration.Register(new Page7To8());
            DataMigration.Register(new Page8To9());
            DataMigration.Register(new Page9To10());
            DataMigration.Register(new Page10To11());
            DataMigration.Register(new Page11To12());
            DataMigration.Register(new Page12To13());
            DataMigration.Register(new Page13To14());
            DataMigration.Register(new Page14To15());
            DataMigration.Register(new Page15To16());
            DataMigration.Register(new Page16To17());
            DataMigration.Register(new Page17To18());
            DataMigration.Register(new Page18To19());
            DataMigration.Register(new Page19To20());
            DataMigration.Register(new Page20To21());
            DataMigration.Register(new Page21To22());
            DataMigration.Register(new Page22To23());
            // This is the 24th registration and the end of the chain. A new step such as one from
            // 24 to 25 belongs after this line so the version sequence stays contiguous.
            DataMigration.Register(new Page23To24());
        }

        /// <summary>
        /// Builds the target catalog keyed by kind, makes it the current one, and returns it for
        /// device registration.
        /// </summary>
        internal static TargetCatalog RegisterTargets()
        {
            // Mobile is the only target without mouse input. Neutral and Web list the same three
            // inputs and differ only in kind, which is what devices select them by.
            var targets = new[] { 
            new Target() { 
                // Inputs is filled through a collection initializer, which adds to the list the
                // Target already owns rather than assigning a new one.
                Kind = TargetKind.Neutral, 
                Inputs = { InputKind.Keyboard, InputKind.Mouse, InputKind.Touch } 
            },
            new Target() { 
                Kind = TargetKind.Mobile,
                Inputs = { InputKind.Keyboard, InputKind.Touch } 
            },
            new Target() { 
                Kind = TargetKind.Web,
                Inputs = { InputKind.Keyboard, InputKind.Mouse, InputKind.Touch } 
            },
            };

            // Each kind appears only once in the array, which matters because the catalog is keyed
            // by kind.
            var catalog = new TargetCatalog();

            // Entries are added in array order with their kind as the key, so this runs once per
            // target, three times in all.
            targets.ForEach(p => catalog.Add(p.Kind, p));

            // The catalog is installed before any device is built, so code that reads the current
            // targets during device setup already sees all three entries.
            Infragistics.Prototypes.Model.Views.Platforms.Targets.SetCurrent(catalog);

            // Returning the same instance lets RegisterDevices call Get on it directly instead of
            // reading back the current catalog.
            return catalog;
        }

        /// <summary>
        /// Builds the preview device catalog and makes it current. Each device references its
        /// target through the catalog built by RegisterTargets.
        /// </summary>
        internal static void RegisterDevices(TargetCatalog targets)
        {
            // These platform labels are only used in the Descriptions tables of the generic tablet
            // and generic phone entries, where each one is paired with a model name.
            const string Android = "Android";
            // Used by a single tablet description, keyed by the 1366 by 768 size.
            const string Windows8 = "Windows 8";
            // Used by a single phone description, keyed by the 320 by 480 size.
            const string WindowsPhone8 = "Windows Phone 8";

            // Desktop entries list either CanvasSizes or Viewports. Orientation-aware entries
            // split theirs into portrait and landscape lists, and DefaultOrientation picks the
            // list the DefaultViewport comes from. For example, the tablet entry defaults to 1024
            // by 748, its only landscape size, and the first phone entry defaults to 320 by 548,
            // its only portrait size. In the generic entries, each Descriptions key matches one
            // portrait/landscape pair, so 960 by 600 covers both the landscape 960 by 600 and the
            // portrait 600 by 960 viewport. Phones and the generic tablet default to 4 grid
            // columns, while the desktop and fixed tablet entries use 12, matching LayoutGrid's
            // own default column count. The entry with IsHidden set is still registered like the
            // others.
            var devices = new[] { 
                new Device() { 
                    // The generic desktop device offers fixed canvas sizes rather than viewports
                    // and has no orientation.
                    Id = "none", 
                    Name = SR.DeviceGeneric, 
                    DefaultFolderName = string.Empty,
                    Kind = DeviceKind.Desktop,
                    CanvasSizes = { 
                        new Dimensions(640, 480),
                        new Dimensions(800, 600), 
                        new Dimensions(1024, 768), 
                        new Dimensions(1280, 1024), 
                    },
                    Target = targets.Get(TargetKind.Neutral),
                    SupportsOrientation = false,
                    ChromePropertiesOffsetLeft = 1,
                    DefaultGridLayoutColumns = 12,
                }, 
                new Device() { 
                    Id = "Browser", 
                    Name = SR.DeviceBrowser, 
                    DefaultFolderName = SR.DeviceBrowserDefaultFolder,
                    Kind = DeviceKind.Desktop, 
                    DeviceFamily = DeviceFamily.Browser,
                    Viewports = { 
                        new Dimensions(640, 480),
                        new Dimensions(800, 600), 
                        new Dimensions(1024, 768), 
                        new Dimensions(1280, 1024)  
                    },
                    DefaultViewport = new Dimensions(800, 600),
                    SupportsCustomViewport = true,
                    Target = targets.Get(TargetKind.Web),
                    SupportsOrientation = false,
                    ChromeId = "StencilBrowser",
                    ChromePropertiesOffsetLeft = 2,
                    DefaultGridLayoutColumns = 12,
                    FitCanvasToViewportWidth = true,
                    MinChromeWidth = 150,
                    ChromePropertiesOffsetTop = 34,
                },
                new Device() { 
                    Id = "iPad", 
                    Name = SR.DeviceiPad, 
                    DefaultFolderName = SR.DeviceiPadDefaultFolder,
                    Kind = DeviceKind.Tablet,
                    DeviceFamily = DeviceFamily.iOS,
                    PortaitViewports = { 
                        new Dimensions(768, 1004), 
                    }, 
                    LandscapeViewports = { 
                        new Dimensions(1024, 748),
                    },
                    DefaultViewport = new Dimensions(1024, 748),
                    DefaultOrientation = DeviceOrientation.Landscape,
                    Target = targets.Get(TargetKind.Mobile),
                    SupportsOrientation = true,
                    ChromeId = "StencilIpad",
                    ChromePropertiesOffsetLeft = 1,
                    DefaultGridLayoutColumns = 12,
                    DefaultDevicePixelRatio = 0.5,
                    ChromePropertiesOffsetTop = 21,
                },
                new Device() { 
                    Id = "iPhone5", 
                    Name = SR.DeviceiPhone5, 
                    DefaultFolderName = SR.DeviceiPhone5DefaultFolder,
                    Kind =  DeviceKind.Phone,
                    DeviceFamily = DeviceFamily.iOS,
                    Target = targets.Get(TargetKind.Mobile),
                    PortaitViewports = { 
                        new Dimensions(320, 548), 
                    }, 
                    LandscapeViewports = { 
                        new Dimensions(568, 300)     
                    },
                    DefaultViewport = new Dimensions(320, 548),
                    DefaultOrientation = DeviceOrientation.Portrait,
                    SupportsOrientation = true,
                    ChromeId = "StencilIphone5",
                    ChromePropertiesOffsetLeft = 1,
                    StatusBarHeight = 20,
                    DefaultGridLayoutColumns = 4,
                    DefaultDevicePixelRatio = 0.5,
                    ChromePropertiesOffsetTop = 21,
                },
                new Device() { 
                    Id = "iPhone4", 
                    Name = SR.DeviceiPhone4, 
                    DefaultFolderName = SR.DeviceiPhone4DefaultFolder,
                    Kind =  DeviceKind.Phone ,
                    DeviceFamily = DeviceFamily.iOS,
                    Target = targets.Get(TargetKind.Mobile),
                    PortaitViewports = { 
                        new Dimensions(320, 460), 
                    }, 
                    LandscapeViewports = { 
                        new Dimensions(480, 300)     
                    },
                    DefaultViewport = new Dimensions(320, 460),
                    DefaultOrientation = DeviceOrientation.Portrait,
                    SupportsOrientation = true,
                    ChromeId = "StencilIphone4",
                    ChromePropertiesOffsetLeft = 1,
                    DefaultGridLayoutColumns = 4,
                    DefaultDevicePixelRatio = 0.5,
                    IsHidden = true,
                    ChromePropertiesOffsetTop = 21,
                },
                new Device() { 
                    Id = "GenericTablet", 
                    Name = SR.DeviceGenericTablet, 
                    DefaultFolderName = SR.DeviceGenericTabletDefaultFolder,
                    ShortName = SR.DeviceGeneric,
                    Kind = DeviceKind.Tablet,
                    DeviceFamily = DeviceFamily.Other,
                    Target = targets.Get(TargetKind.Mobile),
                    PortaitViewports = { 
                        new Dimensions(768, 1366), 
                        new Dimensions(600, 960), 
                        new Dimensions(800, 1280),
                    }, 
                    LandscapeViewports = { 
                        new Dimensions(1366, 768), 
                        new Dimensions(960, 600), 
                        new Dimensions(1280, 800)     
                    },
                    Descriptions = 
                    { 
                        { new Device.OrientationAgnosticDimension(1366, 768), new Device.Description("Surface", Windows8) },  
                        { new Device.OrientationAgnosticDimension(960, 600),  new Device.Description("Nexus 7", Android) },  
                        { new Device.OrientationAgnosticDimension(1280, 800), new Device.Description("Nexus 10", Android) },  
                    },
                    DefaultViewport = new Dimensions(960, 600),
                    DefaultOrientation = DeviceOrientation.Landscape,
                    SupportsCustomViewport = true,
                    SupportsOrientation = true,
                    ChromeId = "StencilGenericTablet",
                    ChromePropertiesOffsetTop = 0,
                    ChromePropertiesOffsetLeft = 1,
                    DefaultGridLayoutColumns = 4,
                },
                new Device() { 
                    Id = "GenericPhone", 
                    Name = SR.DeviceGenericPhone, 
                    DefaultFolderName = SR.DeviceGenericPhoneDefaultFolder,
                    ShortName = SR.DeviceGeneric,
                    Kind =  DeviceKind.Phone,
                    DeviceFamily = DeviceFamily.Other,
                    Target = targets.Get(TargetKind.Mobile),
                    PortaitViewports = { 
                        new Dimensions(320, 480), 
                        new Dimensions(384, 598),
                        new Dimensions(360, 598), 
                        new Dimensions(360, 640), 
                    }, 
                    LandscapeViewports = { 
                        new Dimensions(480, 320),
                        new Dimensions(598, 384), 
                        new Dimensions(598, 360), 
                        new Dimensions(640, 360),
                    },
                    Descriptions = 
                    {
                        { new Device.OrientationAgnosticDimension(320, 480), new Device.Description("Lumia 920", WindowsPhone8) },  
                        { new Device.OrientationAgnosticDimension(384, 598), new Device.Description("Nexus 4", Android) },  
                        { new Device.OrientationAgnosticDimension(360, 598), new Device.Description("Nexus 5", Android) },  
                        { new Device.OrientationAgnosticDimension(360, 640), new Device.Description("Samsung Galaxy S4", Android) },
                    },
                    DefaultViewport = new Dimensions(360, 640),
                    DefaultOrientation = DeviceOrientation.Portrait,
                    SupportsCustomViewport = true,
                    SupportsOrientation = true,
                    ChromeId = "StencilGenericPhone",
                    ChromePropertiesOffsetTop = 0,
                    ChromePropertiesOffsetLeft = 1,
                    DefaultGridLayoutColumns = 4,
                } 
            };

            // Devices are keyed by Id and added in array order, so the generic desktop entry,
            // whose Id is none, goes in first.
            DeviceCatalog catalog = new DeviceCatalog();

            // The third argument is true only for the iPad, iPhone5 and iPhone4 entries, so these
            // fixed-size devices are flagged differently from the generic and desktop ones. Ids
            // must be unique because they are the catalog keys.
            devices.ForEach(d => catalog.Add(d.Id, d, 
 
                d.Id == "iPad" || d.Id == "iPhone5" || d.Id == "iPhone4" 
                
                ));

            // This replaces the current device catalog, so calling Register again swaps in a
            // freshly built set.
            Infragistics.Prototypes.Model.Views.Platforms.Devices.SetCatalog(catalog);
        }
    }
}
