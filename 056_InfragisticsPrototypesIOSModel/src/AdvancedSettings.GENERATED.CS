using System.CodeDom.Compiler;
using System.ComponentModel;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.IO;

using Infragistics.Models.Action;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Expressions.Language;
using Infragistics.Models.Injection;
using Infragistics.Models.Injection.Serialization;
using M = Infragistics.Models;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Models.Primitives;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.SegmentationGeneratorFormat;
using Infragistics.Prototypes.Model.Serialization;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Actions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Storyboards;
using Infragistics.Prototypes.Model.Views.Transformations;

namespace Infragistics.Prototypes.IOS.Model
{
    /// <summary>
    /// Represents the item list on the Settings controller with the items Airplane mode, WiFi and Bluetooth.
    /// </summary>
    /// <remarks>
    /// Use this item list as a design starting point and modify it as your own advanced settings list.
    /// 
    /// ![](advanced-settings-list@2x.png)
    /// 
    /// ![](advanced-settings-list-bluetooth@2x.png)
    /// </remarks>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class AdvancedSettings : List
    {

        #region Type declaration
        /// <summary>
        /// Represents the type object for the <see cref="AdvancedSettings"/> class.
        /// </summary>
        public static readonly DataType DataTypeInstance = 
            new DataType("Infragistics.Prototypes.IOS.Model", "AdvancedSettings", DataTypeKind.Custom, typeof(AdvancedSettings), typeof(List), t => new AdvancedSettings());

        static AdvancedSettings()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var metadata = new ControlDesignMetadata();
            metadata.Width = 302;
            metadata.Height = double.NaN;
            metadata.Index = 7;
            metadata.Category = ControlCategory.Lists;
            metadata.ControlName = SR.AdvancedSettings;
            var searchTerms = metadata.SearchTerms;
            searchTerms.Capacity = 2;
            searchTerms.Add("Iconlist");
            searchTerms.Add("List");
            metadata.ImageResource = "IOSAdvancedSettingsImage";
            metadata.LoadDefault = LoadDefault;
            metadata.HasHorizontalAutoSize = true;
            metadata.HasVerticalAutoSize = true;
            metadata.HideEnableDisableAllIteractionsAction = true;
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }
        #endregion

        #region Type
        /// <summary>
        /// Returns the <see cref="DataType" /> instance for this object.
        /// </summary>
        /// <returns>The type of object.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        #endregion

        #region Load Default
        /// <summary>
        /// Defines the default values for a AdvancedSettings instance.
        /// </summary>
        public static void LoadDefault(DataObject obj)
        {
            var view = (AdvancedSettings)obj;
            view.CornerRadius = new System.Windows.CornerRadius(8);
            view.BorderColor = System.Windows.Media.Color.FromArgb(255, 175, 179, 186);
            view.Background = System.Windows.Media.Color.FromArgb(255, 247, 247, 247);

            var container = new Container() { ClipToContainer = true };
            var container_item1 = new ListItemContent() { Content = container, Color = System.Windows.Media.Color.FromArgb(255, 175, 179, 186), Thickness = new Thickness(0, 1, 0, 0), Padding = default(Thickness) };
            Infragistics.Prototypes.Model.Views.Panel.LayoutExtensionProperty.SetValue(container_item1, (Layout)264);
            Infragistics.Prototypes.Model.Design.BoundsHelper.SetBounds(container_item1, Bounds.Create(0, 0, 0, 44, 0, 2147483647, 0, 2147483647, true, false));

            view.Template = new Template() { Content = container_item1 };

            var label = new Label() { Text = SR.Setting, FontSize = 16, FontStyle = FontStyle.Bold, Foreground = System.Windows.Media.Colors.Black };
            Infragistics.Prototypes.Model.Design.BoundsHelper.SetBounds(label, Bounds.CreateAutoSize(46, 10));
            container.Add(label);

            var label_item2 = new Label() { Text = SR.On, FontSize = 16, Align = System.Windows.TextAlignment.Right, Foreground = System.Windows.Media.Color.FromArgb(255, 56, 84, 135) };
            Infragistics.Prototypes.Model.Design.BoundsHelper.SetBounds(label_item2, Bounds.Create(180, 10, 90, 22));
            container.Add(label_item2);

            var icon = new Icon() { CatalogId = SR.GreaterThan, Color = System.Windows.Media.Color.FromArgb(255, 123, 123, 123) };
            Infragistics.Prototypes.Model.Design.BoundsHelper.SetBounds(icon, Bounds.CreateAutoSize(277, 14, 15, 15));
            container.Add(icon);

            var containerBox_item2 = new ContainerBox() { Background = System.Windows.Media.Color.FromArgb(255, 87, 92, 101), Color = System.Windows.Media.Color.FromArgb(255, 68, 73, 79), CornerRadius = new System.Windows.CornerRadius(4) };
            Infragistics.Prototypes.Model.Design.BoundsHelper.SetBounds(containerBox_item2, Bounds.Create(7, 7, 29, 29));

            containerBox_item2.Content = new Container() { ClipToContainer = true };

            var icon_item2 = new Icon() { CatalogId = SR.Gears, Color = System.Windows.Media.Colors.White };
            Infragistics.Prototypes.Model.Design.BoundsHelper.SetBounds(icon_item2, Bounds.Create(5, 5, 17, 17));
            containerBox_item2.Content.Children.Add(icon_item2);

            container.Add(containerBox_item2);

            var _1 = new SharedPart() { 
                Customizations = {
                    OperationFactory.Set(view, label, Label.TextProperty, SR.AirplaneMode),
                    OperationFactory.Set(view, icon_item2, Icon.CatalogIdProperty, SR.Airplane),
                    OperationFactory.Set(view, container_item1, ContainerBox.ThicknessProperty, new Thickness(0)),
                    OperationFactory.Set(view, icon_item2, Icon.ColorProperty, System.Windows.Media.Color.FromArgb(255, 242, 151, 46)),
                    OperationFactory.Set(view, containerBox_item2, ContainerBox.ColorProperty, System.Windows.Media.Colors.Black),
                    OperationFactory.Set(view, containerBox_item2, ContainerBox.BackgroundProperty, System.Windows.Media.Colors.Black),
                    OperationFactory.Remove(null, label_item2.ParentContainer.Children, label_item2),
                    OperationFactory.Remove(null, icon.ParentContainer.Children, icon),
                }
            };

            var switch_item1 = new Switch() { OnText = SR.On.ToUpper(), OffText = SR.Off.ToUpper() };
            Infragistics.Prototypes.Model.Design.BoundsHelper.SetBounds(switch_item1, Bounds.CreateAutoSize(213, 8, 0, 0));
            var operation1 = new Infragistics.Prototypes.Model.Views.Operations.Add()
            {
                Property = Infragistics.Prototypes.Model.Views.Panel.ChildrenProperty,
                Target = container.Id,
                Item = switch_item1
            };
            _1.Customizations.Add(operation1);

            view.Items.Add(new ListItem() { Content = _1 });
            var _2 = new SharedPart() { 
                Customizations = {
                    OperationFactory.Set(view, label, Label.TextProperty, SR.WiFi),
                    OperationFactory.Set(view, icon_item2, Icon.CatalogIdProperty, SR.Wireless),
                    OperationFactory.Set(view, label_item2, Label.TextProperty, SR.Infragistics)
                }
            };
            view.Items.Add(new ListItem() { Content = _2 });
            var _3 = new SharedPart() { 
                Customizations = {
                    OperationFactory.Set(view, container_item1, Panel.BoundsExtensionProperty, Bounds.Create(0, 0, 0, 42, 0, 2147483647, 0, 2147483647, true, false)),
                    OperationFactory.Set(view, icon_item2, Icon.CatalogIdProperty, SR.Bluetooth),
                    OperationFactory.Set(view, label, Label.TextProperty, SR.Bluetooth),
                    OperationFactory.Set(view, label_item2, Label.TextProperty, SR.Off)
                }
            };
            view.Items.Add(new ListItem() { Content = _3 });
        }
        #endregion
    }

}
