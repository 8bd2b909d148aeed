/*
 * Fills an empty iOS 7 advanced-settings list with a default design when it is placed on the
 * design surface, and returns the size to create it at. The row width depends on the device: a
 * fixed column width when IsLandscapeIPhone6Plus returns true, the viewport width on a portrait
 * iPhone 6, and otherwise the width from the control's design metadata. Every row shares one
 * template made of a label, a value label, a chevron icon, a coloured icon box and a divider line.
 * The three list items are SharedParts whose customization operations change that template for
 * each row, so the template elements must exist before any row refers to them.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Documents.Views.Services.ControlInit;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Model.Views.Primitives;
using IOSModel = Infragistics.Prototypes.IOS.Model;
using Size = System.Windows.Size;
using Point = Infragistics.Prototypes.Model.Views.Controls.Shapes.Point;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;

namespace Infragistics.Prototypes.IOS.Design.ControlInit.IOS7
{
    public class AdvancedSettingsInit : Infragistics.Prototypes.Documents.Views.Services.ControlInit.ControlInit
    {
        /// <summary>
        /// Row width used when IsLandscapeIPhone6Plus is true; all right-hand positions below are
        /// computed from the chosen width.
        /// </summary>
        private const int IPhone6PlusLeftColumnWidth = 295;

        public override Size InitForDevice(DataObject obj, Device device, DeviceInfo deviceInfo, Dimensions viewportSize, ViewDesignSurface.InsertKind insertKind, Size defaultCreationSize)
        {
            bool isIPhone6Plus = this.IsLandscapeIPhone6Plus(device, deviceInfo, viewportSize);
            // Only the portrait iPhone 6 counts here, matched by its exact device Id.
            bool isIPhone6 = deviceInfo.Orientation == DeviceOrientation.Portrait &&
                             deviceInfo.Id == "iPhone6";
            var dataType = obj.GetDataType();
            var md = dataType.GetMetadata<ControlDesignMetadata>(true);

            // Portrait iPhone 6 takes the viewport width, so its rows span the whole screen; other
            // devices fall back to the metadata width.
            int defaultWidth = isIPhone6Plus ? IPhone6PlusLeftColumnWidth : isIPhone6 ? viewportSize.Width : (int)md.Width;

            var advancedSettings = (IOSModel.IOS7.AdvancedSettings)obj;
            // The default content is built only when the list has no items, so a list that already
            // has rows keeps them unchanged.
            if (advancedSettings.Items.Count == 0)
            {
                advancedSettings.CornerRadius = default(CornerRadius);
                advancedSettings.Thickness = default(Thickness);
                advancedSettings.Background = Colors.White;

                Container container = new Container()
                {
                    ClipToContainer = true,
                };
                ListItemContent itemTemplate = new ListItemContent()
                {
                    Content = container,
                    Color = Colors.White,
                    Thickness = default(Thickness),
                    Padding = default(Thickness),
                };
                Panel.LayoutExtensionProperty.SetValue(itemTemplate, Layout.HStretch);
                // Rows are 45 high on a portrait iPhone 6 and 44 elsewhere; the first row's
                // customization resets its own height to 44.
                itemTemplate.SetBounds(Bounds.Create(0, 0, 0, isIPhone6 ? 45 : 44, 0, int.MaxValue, 0, int.MaxValue, true, false));

                advancedSettings.Template = new Template()
                {
                    Content = itemTemplate
                };

                #region Row1
                var airplaneModeLabel = new IOSModel.IOS7.Label()
                {
                    Text = IOSModel.SR.Setting,
                    FontSize = 16,
                    FontStyle = FontStyle.Normal,
                    Foreground = Colors.Black,
                };
                // The row title starts at x 59, just right of the 29-wide icon box placed at x 15.
                airplaneModeLabel.SetBounds(Bounds.CreateAutoSize(59, 12, 0, 0));
                container.Add(airplaneModeLabel);

                var offLabel = new IOSModel.IOS7.Label()
                {
                    Text = SR.On,
                    FontSize = 16,
                    Align = TextAlignment.Right,
                    Foreground = Color.FromArgb(255, 144, 144, 144),
                };
                // For example, with width 295 the value label starts at 186 (295 - 109), since
                // there is no chevron; otherwise it starts at width - 125, which leaves room for
                // the chevron at width - 29.
                offLabel.SetBounds(Bounds.Create(isIPhone6Plus ? defaultWidth - 109 : defaultWidth - 125, 12, 90, 22));
                container.Add(offLabel);

                var greaterThanIcon = new Icon()
                {
                    CatalogId = IOSModel.SR.GreaterThan,
                    Color = Color.FromArgb(255, 144, 144, 144),
                };
                // The chevron exists only when the device is not the landscape iPhone 6 Plus,
                // which is why its removal in the first row checks the same condition.
                if (!isIPhone6Plus)
                {
                    greaterThanIcon.SetBounds(Bounds.CreateAutoSize(defaultWidth - 29, 16, 15, 15));
                    container.Add(greaterThanIcon);
                }

                var airplaneIconBox = new ContainerBox()
                {
                    Background = Color.FromArgb(255, 0, 112, 255),
                    CornerRadius = new CornerRadius(6),
                    Thickness = default(Thickness),
                };
                airplaneIconBox.SetBounds(Bounds.Create(15, 8, 29, 29));
                airplaneIconBox.Content = new Container()
                {
                    ClipToContainer = true,
                };
                var airplaneIcon = new Icon()
                {
                    CatalogId = IOSModel.SR.Gears,
                    Color = Colors.White
                };
                airplaneIcon.SetBounds(Bounds.Create(6, 6, 17, 17));

                airplaneIconBox.Content.Children.Add(airplaneIcon);
                container.Add(airplaneIconBox);

                var airplaneDividerLine = new Line()
                {
                    Thickness = 1,
                    Color = Color.FromArgb(255, 227, 227, 229)
                };
                // The divider starts at x 59, lined up with the title text, and runs to about 10
                // units short of the right edge.
                airplaneDividerLine.SetBounds(Bounds.Create(59, 1, defaultWidth - 59, 3));
                airplaneDividerLine.StartPoint = new Point() { X = 49 };
                airplaneDividerLine.Segments.Add(new Segment()
                {
                    EndPoint = new Point() { X = defaultWidth - 10 }
                });

                container.Add(airplaneDividerLine);

                // A SharedPart applies its list of operations to the shared template objects for
                // that row only. The first row gets a top padding of 1 and a height of 44. It
                // loses the divider, value label and chevron, and takes the airplane text and icon
                // on an orange box.
                SharedPart airplaneModeSharedPart = new SharedPart();
                airplaneModeSharedPart.Customizations.Add(OperationFactory.Set(advancedSettings, itemTemplate, ContainerBox.PaddingProperty, new Thickness(0, 1, 0, 0)));
                airplaneModeSharedPart.Customizations.Add(OperationFactory.Set(advancedSettings, itemTemplate, Panel.BoundsExtensionProperty, Bounds.Create(0, 0, 0, 44, 0, int.MaxValue, 0, int.MaxValue, true, false)));
                // ParentContainer is read after the elements were added to the container above, so
                // these Remove operations depend on that order.
                airplaneModeSharedPart.Customizations.Add(OperationFactory.Remove(null, airplaneDividerLine.ParentContainer.Children, airplaneDividerLine));
                airplaneModeSharedPart.Customizations.Add(OperationFactory.Set(advancedSettings, airplaneModeLabel, Label.TextProperty, IOSModel.SR.AirplaneMode));
                airplaneModeSharedPart.Customizations.Add(OperationFactory.Set(advancedSettings, airplaneIcon, Icon.CatalogIdProperty, IOSModel.SR.Airplane));
                airplaneModeSharedPart.Customizations.Add(OperationFactory.Set(advancedSettings, airplaneIconBox, ContainerBox.BackgroundProperty, Color.FromArgb(255, 255, 149, 0)));
                airplaneModeSharedPart.Customizations.Add(OperationFactory.Remove(null, offLabel.ParentContainer.Children, offLabel));
                if (!isIPhone6Plus)
                    airplaneModeSharedPart.Customizations.Add(OperationFactory.Remove(null, greaterThanIcon.ParentContainer.Children, greaterThanIcon));
                IOSModel.IOS7.Switch airplaneModeSwitch = new IOSModel.IOS7.Switch()
                {
                    OnText = SR.On.ToUpper(),
                    OffText = SR.Off.ToUpper(),

                };
                // The switch's right edge is pinned 66 in from the row width, in the space freed
                // by the removed value label and chevron.
                airplaneModeSwitch.SetBounds(Bounds.CreateAutoSize(defaultWidth - 66, 7, 0, 0));
                // The switch is added by an Add operation that targets the container by Id, not
                // placed in the template, so only this row shows it.
                airplaneModeSharedPart.Customizations.Add(new Add()
                {
                    Property = Container.ChildrenProperty,
                    Target = container.Id,
                    Item = airplaneModeSwitch,
                });
                advancedSettings.Items.Add(new ListItem() { Content = airplaneModeSharedPart });
                #endregion Row1

                #region Row2 Wifi
                // The Wi-Fi row changes only the title, the icon and the value text; it keeps the
                // divider, chevron and blue icon box from the template.
                SharedPart wifiSharedPart = new SharedPart();
                wifiSharedPart.Customizations.Add(OperationFactory.Set(advancedSettings, airplaneModeLabel, Label.TextProperty, IOSModel.SR.WiFi));
                wifiSharedPart.Customizations.Add(OperationFactory.Set(advancedSettings, airplaneIcon, Icon.CatalogIdProperty, IOSModel.SR.Wireless));
                wifiSharedPart.Customizations.Add(OperationFactory.Set(advancedSettings, offLabel, Label.TextProperty, IOSModel.SR.Infragistics));
                advancedSettings.Items.Add(new ListItem() { Content = wifiSharedPart });
                #endregion Row2 Wifi

                #region Row3 Bluetooth
                // The Bluetooth row likewise swaps the icon and title and sets its value label to
                // the off text.
                SharedPart bluetoothSharedPart = new SharedPart();
                bluetoothSharedPart.Customizations.Add(OperationFactory.Set(advancedSettings, airplaneIcon, Icon.CatalogIdProperty, IOSModel.SR.Bluetooth));
                bluetoothSharedPart.Customizations.Add(OperationFactory.Set(advancedSettings, airplaneModeLabel, Label.TextProperty, IOSModel.SR.Bluetooth));
                bluetoothSharedPart.Customizations.Add(OperationFactory.Set(advancedSettings, offLabel, Label.TextProperty, IOSModel.SR.Off));
                advancedSettings.Items.Add(new ListItem() { Content = bluetoothSharedPart });
                #endregion Row3 Bluetooth
            }

            // A move keeps the size passed in; every other insert kind uses the computed width and
            // the metadata height.
            if (insertKind != ViewDesignSurface.InsertKind.Move)
                defaultCreationSize = new Size(defaultWidth, md.Height);

            return defaultCreationSize;
        }
    }
}
