/*
 * Sets up the shared registrations for the model-views layer: it binds a PackManager in a
 * dependency factory, registers this assembly's data types and a chain of migration steps, builds
 * a catalog of three target kinds, and builds a catalog of device presets. Control enters through
 * the static RegisterModule, which forwards to one shared instance's Register. Register runs the
 * steps in a fixed order: binding, then migration, then targets, then devices. The device step
 * depends on the target step, because each device takes its Target from the catalog that
 * RegisterTargets returns. The built catalogs are published through static setters
 * (Targets.SetCurrent, Devices.SetCatalog), so later code reads them from those global places. A
 * separate process-wide EditorMode setting is also kept here.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Data.Serialization.Migration;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Platforms;

namespace Infragistics.Prototypes.Model.Views
{
    /// <summary>
    /// Declares no instance fields, so the single _Instance carries no state of its own, and all
    /// its work lands in static registries outside the class.
    /// </summary>
    public class Module
    {
        /// <summary>
        /// A plain static get/set with no checks, shared by the whole process, so a change is seen
        /// by every later reader.
        /// </summary>
        public static EditorMode EditorMode { get { return _EditorMode; } set { _EditorMode = value; } }

        /// <summary>
        /// Created when the type is first initialized, so RegisterModule can run without a caller
        /// ever constructing a Module.
        /// </summary>
        private static readonly Module _Instance = new Module();
        /// <summary>
        /// Starts as FastUndo and keeps that value until something assigns EditorMode.
        /// </summary>
        private static EditorMode _EditorMode = EditorMode.FastUndo;

        /// <summary>
        /// Static entry point that forwards to the shared instance, so calling it twice registers
        /// everything twice.
        /// </summary>
        public static void RegisterModule(DependenciesFactory factory)
        {
            _Instance.Register(factory);
        }

        /// <summary>
        /// The order matters: RegisterDevices needs the TargetCatalog that RegisterTargets both
        /// publishes and returns, because each device entry calls targets.Get for its kind.
        /// </summary>
        public void Register(DependenciesFactory factory)
        {
            // Binds PackManager in the given factory with singleton scope; this is the only step
            // in Register that uses the factory.
            factory.Bind<PackManager>().AsSingleton();

            RegisterDataMigration();
            // The returned catalog is the same object passed to Targets.SetCurrent, so devices
            // point at the published Target instances.
            var targets = RegisterTargets();
            RegisterDevices(targets);
        }

        /// <summary>
        /// Public and static, so it can also be called without going through Register. Page
        /// migrations are registered in ascending step order from PageTo1 to Page27To28, followed
        /// by the two ScreenPart steps.
        /// </summary>
        public static void RegisterDataMigration()
        {
            // Runs before any migration is registered, so the assembly's data types are already in
            // DataTypeCatalog when the steps are added.
            DataTypeCatalog.RegisterAssembly(typeof(Module).Assembly);
            DataMigration.Register(new Migration.PageTo1());
            DataMigration.Register(new Migration.Page1To2());
            DataMigration.Register(new Migration.Page2To3());
            DataMigration.Register(new Migration.Page3To4());
            DataMigration.Register(new Migration.Page4To5());
            DataMigration.Register(new Migration.Page5To6());
            DataMigration.Register(new Migration.Page6To7());
            DataMigration.Register(new Migration.Page7To8());
            DataMigration.Register(new Migration.Page8To9());
            DataMigration.Register(new Migration.Page9To10());
            DataMigration.Register(new Migration.Page10To11());
            DataMigration.Register(new Migration.Page11To12());
            DataMigration.Register(new Migration.Page12To13());
            DataMigration.Register(new Migration.Page13To14());
            DataMigration.Register(new Migration.Page14To15());
            DataMigration.Register(new Migration.Page15To16());
            DataMigration.Register(new Migration.Page16To17());
            DataMigration.Register(new Migration.Page17To18());
            DataMigration.Register(new Migration.Page18To19());
            DataMigration.Register(new Migration.Page19To20());
            DataMigration.Register(new Migration.Page20To21());
            DataMigration.Register(new Migration.Page21To22());
            DataMigration.Register(new Migration.Page22To23());
            DataMigration.Register(new Migration.Page23To24());
            DataMigration.Register(new Migration.Page24To25());
            DataMigration.Register(new Migration.Page25To26());
            DataMigration.Register(new Migration.Page26To27());
            DataMigration.Register(new Migration.Page27To28());
            DataMigration.Register(new Migration.ScreenPartTo1());
            DataMigration.Register(new Migration.ScreenPart1To2());
        }

        /// <summary>
        /// Builds one Target per kind. Neutral and Web accept keyboard, mouse and touch input,
        /// while Mobile accepts only keyboard and touch.
        /// </summary>
        internal static TargetCatalog RegisterTargets()
        {
            var allTargets = new Target[]
            {
                new Target
                {
                    // Inputs uses a collection initializer, which calls Add on the collection the
                    // property already holds instead of assigning a new collection.
                    Kind = TargetKind.Neutral,
                    Inputs = { InputKind.Keyboard, InputKind.Mouse, InputKind.Touch }
                },
                new Target
                {
                    Kind = TargetKind.Mobile,
                    Inputs = { InputKind.Keyboard, InputKind.Touch }
                },
                new Target
                {
                    Kind = TargetKind.Web,
                    Inputs = { InputKind.Keyboard, InputKind.Mouse, InputKind.Touch }
                }
            };

            // Keyed by TargetKind, and each kind appears once in allTargets, so no key is added
            // twice here.
            var targets = new TargetCatalog();

            foreach (var target in allTargets)
            {
                targets.Add(target.Kind, target);
            }

            // Publishes the catalog globally before returning it, so code that reads Targets after
            // this point sees these three entries.
            Targets.SetCurrent(targets);

            return targets;
        }

        /// <summary>
        /// Builds every device preset and publishes the result only through Devices.SetCatalog. It
        /// must run after RegisterTargets, because targets.Get is called while each entry is built.
        /// </summary>
        internal static void RegisterDevices(TargetCatalog targets)
        {
            // OS labels reused by the Device.Description entries below, so identical labels are
            // written once.
            var android = "Android";
            var windows = "Windows 8";
            var windowsPhone = "Windows Phone 8";
            var ios = "iOS";

            // Portrait and landscape viewports are listed separately per entry. Descriptions map
            // an OrientationAgnosticDimension to a display name, an OS label and a number. In the
            // "iPhone6" entry, the keys (375,647) and (375,667) both appear; the second matches
            // the landscape viewport 667x375 with its sides swapped, which the portrait 375x647
            // does not. Entries differ in their optional fields: "iPhone6" sets no
            // DefaultGridLayoutColumns or ShowGridLayoutByDefault, and "iPhone5" alone sets
            // StatusBarHeight. "iPhone4" sets IsHidden to true, and the generic tablet and phone
            // entries set ShortName.
            var devices = new Device[]
            {
                new Device
                {
                    // The generic desktop entry is the only one that uses CanvasSizes instead of
                    // viewports. It uses the Neutral target, sets no ChromeId and leaves
                    // DefaultFolderName empty.
                    Id = "none",
                    Name = SR.DeviceGeneric,
                    DefaultFolderName = String.Empty,
                    Kind = DeviceKind.Desktop,
                    DeviceFamily = DeviceFamily.None,
                    CanvasSizes =
                    {
                        new Dimensions(640, 480),
                        new Dimensions(800, 600),
                        new Dimensions(1024, 768),
                        new Dimensions(1280, 1024)
                    },
                    Target = targets.Get(TargetKind.Neutral),
                    SupportsOrientation = false,
                    ChromePropertiesOffsetLeft = 1,
                    DefaultGridLayoutColumns = 12,
                    ShowGridLayoutByDefault = false,
                },
                new Device
                {
                    Id = "Browser",
                    Name = SR.DeviceBrowser,
                    DefaultFolderName = SR.DeviceBrowserDefaultFolder,
                    Kind = DeviceKind.Desktop,
                    DeviceFamily = DeviceFamily.Browser,
                    Viewports =
                    {
                        new Dimensions(320, 548),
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
                    ChromePropertiesOffsetTop = 34,
                    DefaultGridLayoutColumns = 12,
                    ShowGridLayoutByDefault = false,
                    FitCanvasToViewportWidth = true,
                    MinChromeWidth = 150,
                },
                new Device
                {
                    Id = "iPad",
                    Name = SR.DeviceiPad,
                    DefaultFolderName = SR.DeviceiPadDefaultFolder,
                    Kind = DeviceKind.Tablet,
                    DeviceFamily = DeviceFamily.iOS,
                    PortaitViewports = { new Dimensions(768, 1004) },
                    LandscapeViewports = { new Dimensions(1024, 748) },
                    DefaultViewport = new Dimensions(1024, 748),
                    DefaultOrientation = DeviceOrientation.Landscape,
                    Target = targets.Get(TargetKind.Mobile),
                    SupportsOrientation = true,
                    ChromeId = "StencilIpad",
                    ChromePropertiesOffsetLeft = 1,
                    ChromePropertiesOffsetTop = 21,
                    DefaultDevicePixelRatio = 0.5,
                    DefaultGridLayoutColumns = 12,
                    ShowGridLayoutByDefault = false,
                },
                new Device
                {
                    Id = "iPhone6",
                    Name = SR.DeviceiPhone6,
                    DefaultFolderName = SR.DeviceiPhone6DefaultFolder,
                    Kind = DeviceKind.Phone,
                    DeviceFamily = DeviceFamily.iOS,
                    Target = targets.Get(TargetKind.Mobile),
                    PortaitViewports =
                    {
                        new Dimensions(375, 647),
                        new Dimensions(414, 716)
                    },
                    LandscapeViewports = 
                    {
                        new Dimensions(667, 375),
                        new Dimensions(736, 414)
                    },
                    Descriptions =
                    {
                        { new Device.OrientationAgnosticDimension(375,647), new Device.Description("iPhone 6", ios, 0.5) },
                        { new Device.OrientationAgnosticDimension(414,716), new Device.Description("iPhone 6 Plus", ios, 0.33333333333333333) },
                        { new Device.OrientationAgnosticDimension(375,667), new Device.Description("iPhone 6", ios, 0.5) },
                        { new Device.OrientationAgnosticDimension(414,736), new Device.Description("iPhone 6 Plus", ios, 0.33333333333333333) },
                    },
                    DefaultViewport = new Dimensions(375, 647),
                    DefaultOrientation = DeviceOrientation.Portrait,
                    SupportsOrientation = true,
                    SupportsCustomViewport = false,
                    ChromeId = "StencilIphone6",
                    ChromePropertiesOffsetLeft = 1,
                    ChromePropertiesOffsetTop = 21,
                    DefaultDevicePixelRatio = 0.5,
                },
                new Device
                {
                    Id = "iPhone5",
                    Name = SR.DeviceiPhone5,
                    DefaultFolderName = SR.DeviceiPhone5DefaultFolder,
                    Kind = DeviceKind.Phone,
                    DeviceFamily = DeviceFamily.iOS,
                    Target = targets.Get(TargetKind.Mobile),
                    PortaitViewports = { new Dimensions(320, 548) },
                    LandscapeViewports = { new Dimensions(568, 300) },
                    DefaultViewport = new Dimensions(320, 548),
                    DefaultOrientation = DeviceOrientation.Portrait,
                    SupportsOrientation = true,
                    ChromeId = "StencilIphone5",
                    StatusBarHeight = 20,
                    ChromePropertiesOffsetLeft = 1,
                    ChromePropertiesOffsetTop = 21,
                    DefaultDevicePixelRatio = 0.5,
                    DefaultGridLayoutColumns = 4,
                    ShowGridLayoutByDefault = false,
                },
                new Device
                {
                    Id = "iPhone4",
                    Name = SR.DeviceiPhone4,
                    DefaultFolderName = SR.DeviceiPhone4DefaultFolder,
                    Kind = DeviceKind.Phone,
                    DeviceFamily = DeviceFamily.iOS,
                    Target = targets.Get(TargetKind.Mobile),
                    PortaitViewports = { new Dimensions(320, 460) },
                    LandscapeViewports = { new Dimensions(480, 300) },
                    DefaultViewport = new Dimensions(320, 460),
                    DefaultOrientation = DeviceOrientation.Portrait,
                    SupportsOrientation = true,
                    ChromeId = "StencilIphone4",
                    ChromePropertiesOffsetLeft = 1,
                    ChromePropertiesOffsetTop = 21,
                    DefaultDevicePixelRatio = 0.5,
                    DefaultGridLayoutColumns = 4,
                    ShowGridLayoutByDefault = false,
                    IsHidden = true,
                },
                new Device
                {
                    Id = "GenericTablet",
                    Name = SR.DeviceGenericTablet,
                    DefaultFolderName = SR.DeviceGenericTabletDefaultFolder,
                    ShortName = SR.DeviceGeneric,
                    Kind = DeviceKind.Tablet,
                    DeviceFamily = DeviceFamily.Other,
                    Target = targets.Get(TargetKind.Mobile),
                    PortaitViewports =
                    {
                        new Dimensions(768, 1366),
                        new Dimensions(600, 960),
                        new Dimensions(800, 1280)
                    },
                    LandscapeViewports =
                    {
                        new Dimensions(1366, 768),
                        new Dimensions(960, 600),
                        new Dimensions(1280, 800)
                    },
                    Descriptions =
                    {
                        { new Device.OrientationAgnosticDimension(1366,768), new Device.Description("Surface", windows, 1.0) },
                        { new Device.OrientationAgnosticDimension(960,600), new Device.Description("Nexus 7", android, 1.0) },
                        { new Device.OrientationAgnosticDimension(1280,800), new Device.Description("Nexus 10", android, 1.0) },
                    },
                    DefaultViewport = new Dimensions(960, 600),
                    DefaultOrientation = DeviceOrientation.Landscape,
                    SupportsCustomViewport = true,
                    SupportsOrientation = true,
                    ChromeId = "StencilGenericTablet",
                    ChromePropertiesOffsetTop = 0,
                    ChromePropertiesOffsetLeft = 1,
                    DefaultGridLayoutColumns = 4,
                    ShowGridLayoutByDefault = false
                },
                new Device
                {
                    Id = "GenericPhone",
                    Name = SR.DeviceGenericPhone,
                    DefaultFolderName = SR.DeviceGenericPhoneDefaultFolder,
                    ShortName = SR.DeviceGeneric,
                    Kind = DeviceKind.Phone,
                    DeviceFamily = DeviceFamily.Other,
                    Target = targets.Get(TargetKind.Mobile),
                    PortaitViewports =
                    {
                        new Dimensions(320, 480),
                        new Dimensions(384, 598),
                        new Dimensions(360, 598),
                        new Dimensions(360, 640)
                    },
                    LandscapeViewports =
                    {
                        new Dimensions(480, 320),
                        new Dimensions(598, 384),
                        new Dimensions(598, 360),
                        new Dimensions(640, 360)
                    },
                    Descriptions =
                    {
                        { new Device.OrientationAgnosticDimension(320,480), new Device.Description("Lumia 920", windowsPhone, 1.0) },
                        { new Device.OrientationAgnosticDimension(384,598), new Device.Description("Nexus 4", android, 1.0) },
                        { new Device.OrientationAgnosticDimension(360,598), new Device.Description("Nexus 5", android, 1.0) },
                        { new Device.OrientationAgnosticDimension(360,640), new Device.Description("Samsung Galaxy S4", android, 1.0) },
                    },
                    DefaultViewport = new Dimensions(360, 640),
                    DefaultOrientation = DeviceOrientation.Portrait,
                    SupportsCustomViewport = true,
                    SupportsOrientation = true,
                    ChromeId = "StencilGenericPhone",
                    ChromePropertiesOffsetTop = 0,
                    ChromePropertiesOffsetLeft = 1,
                    DefaultGridLayoutColumns = 4,
                    ShowGridLayoutByDefault = false
                }
            };

            // Entries are keyed by device Id. Every Id in the array is distinct, so each Add uses
            // a new key.
            var deviceCatalog = new DeviceCatalog();

            foreach (var device in devices)
            {
                deviceCatalog.Add(device.Id, device);
            }

            // Publishes the device catalog globally. Nothing is returned, so callers reach these
            // devices only through Devices.
            Devices.SetCatalog(deviceCatalog);
        }
    }
}
