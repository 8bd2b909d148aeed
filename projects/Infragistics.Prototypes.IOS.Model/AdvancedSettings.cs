using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Operations;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Prototypes.IOS.Model
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class AdvancedSettings : Infragistics.Prototypes.Model.Views.Controls.List
	{
        public static readonly DataType DataTypeInstance;

        static AdvancedSettings()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "AdvancedSettings", DataTypeKind.Class, typeof(AdvancedSettings), typeof(Infragistics.Prototypes.Model.Views.Controls.List), null, (DataType type) => { return new AdvancedSettings(); }, null, null);

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ControlDesignMetadata metadata = new ControlDesignMetadata();
            metadata.Width = 302;
            metadata.Height = double.NaN;
            metadata.Index = 7;
            metadata.Category = ControlCategory.Lists;
            metadata.ControlName = SR.AdvancedSettings;
            DataCollection<string> searchTerms = metadata.SearchTerms;
            searchTerms.Capacity = 2;
            searchTerms.Add("Iconlist");
            searchTerms.Add("List");
            metadata.ImageResource = "IOSAdvancedSettingsImage";
            metadata.LoadDefault = new Action<DataObject>(LoadDefault);
            metadata.HasHorizontalAutoSize = true;
            metadata.HasVerticalAutoSize = true;
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        public AdvancedSettings()
        {
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public static void LoadDefault(DataObject obj)
        {
            AdvancedSettings list = (AdvancedSettings)obj;
            list.CornerRadius = new System.Windows.CornerRadius(8);
            list.BorderColor = Color.FromArgb(0xFF, 0xAF, 0xB3, 0xBA);
            list.Background = Color.FromArgb(0xFF, 0xF7, 0xF7, 0xF7);

            Container header = new Container { ClipToContainer = true };

            ListItemContent container1 = new ListItemContent
            {
                Content = header,
                Color = Color.FromArgb(0xFF, 0xAF, 0xB3, 0xBA),
                Thickness = new Thickness(0, 1, 0, 0),
                Padding = new Thickness(0)
            };
            Panel.LayoutExtensionProperty.SetValue(container1, (object)Layout.CENTER_WIDTH);
            container1.SetBounds(Bounds.Create(0, 0, 0, 44, 0, int.MaxValue, 0, int.MaxValue, true, false));

            list.Template = new Template()
            {
                Content = container1
            };



            Label wifiLabel = new Label
            {
                Text = SR.Setting,
                FontSize = 16,
                FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold,
                Foreground = Colors.Black
            };
            wifiLabel.SetBounds(Bounds.CreateAutoSize(46, 10, 0, 0));
            header.Add(wifiLabel);

            Label valueLabel = new Label
            {
                Text = SR.On,
                FontSize = 16,
                Align = System.Windows.TextAlignment.Right,
                Foreground = Color.FromArgb(0xFF, 0x38, 0x54, 0x87)
            };
            valueLabel.SetBounds(Bounds.Create(180, 10, 90, 22));
            header.Add(valueLabel);

            Icon chevron = new Icon
            {
                CatalogId = SR.GreaterThan,
                Color = Color.FromArgb(0xFF, 0x7B, 0x7B, 0x7B)
            };
            chevron.SetBounds(Bounds.CreateAutoSize(277, 14, 15, 15));
            header.Add(chevron);

            ContainerBox iconBox = new ContainerBox
            {
                Background = Color.FromArgb(0xFF, 0x57, 0x5C, 0x65),
                Color = Color.FromArgb(0xFF, 0x44, 0x49, 0x4F),
                CornerRadius = new CornerRadius(4)
            };
            iconBox.SetBounds(Bounds.Create(7, 7, 29, 29));

            iconBox.Content = new Container
            {
                ClipToContainer = true
            };

            Icon icon = new Icon
            {
                CatalogId = SR.Gears,
                Color = System.Windows.Media.Colors.White
            };
            icon.SetBounds(Bounds.Create(5, 5, 17, 17));
            iconBox.Content.Children.Add(icon);

            header.Add(iconBox);


            SharedPart part1 = new SharedPart();
            part1.Customizations.Add(OperationFactory.Set(
                list,
                wifiLabel,
                Label.TextProperty,
                SR.AirplaneMode)
                );


            part1.Customizations.Add(OperationFactory.Set(
                list,
                icon,
                Icon.CatalogIdProperty,
                SR.Airplane)
                );


            part1.Customizations.Add(OperationFactory.Set(
                list,
                container1,
                ContainerBox.ThicknessProperty,
                new Thickness(0))
                );

            part1.Customizations.Add(OperationFactory.Set(
                list,
                icon,
                Icon.ColorProperty,
                Color.FromArgb(0xFF, 0xF2, 0x97, 0x2E))
                );



            part1.Customizations.Add(OperationFactory.Set(
                list,
                iconBox,
                ContainerBox.ColorProperty,
                Colors.Black)
                );

            part1.Customizations.Add(OperationFactory.Set(
                list,
                iconBox,
                ContainerBox.BackgroundProperty,
                Colors.Black)
                );



            part1.Customizations.Add(OperationFactory.Remove(
                null,
                valueLabel.ParentContainer.Children,
                valueLabel)
                );



            part1.Customizations.Add(OperationFactory.Remove(
                null,
                chevron.ParentContainer.Children,
                chevron)
                );

            //Add a switch control
            Switch swtch = new Switch()
            {
                OnText = SR.On.ToUpper(),
                OffText = SR.Off.ToUpper(),
               
            };
            swtch.SetBounds(Bounds.CreateAutoSize(213, 8, 0, 0));

            Add add2 = new Add()
            {
                Property = Container.ChildrenProperty,
                Target = header.Id,
                Item = swtch
            };
            part1.Customizations.Add(add2);


            
            list.Items.Add(new Infragistics.Prototypes.Model.Views.Controls.ListItem { Content = part1 });


            SharedPart part2 = new SharedPart();
            part2.Customizations.Add(OperationFactory.Set(
                list,
                wifiLabel,
                 Label.TextProperty,
                 SR.WiFi));

            part2.Customizations.Add(OperationFactory.Set(
                list,
                icon,
                Icon.CatalogIdProperty,
                SR.Wireless));

            part2.Customizations.Add(OperationFactory.Set(
                list,
                valueLabel,
                Label.TextProperty,
                SR.Infragistics));

            list.Items.Add(new Infragistics.Prototypes.Model.Views.Controls.ListItem { Content = part2 });


            SharedPart part3 = new SharedPart();
            part3.Customizations.Add(OperationFactory.Set(list,
                container1,
                Panel.BoundsExtensionProperty,
                Bounds.Create(0, 0, 0, 42, 0, int.MaxValue, 0, int.MaxValue, true, false)));

            part3.Customizations.Add(OperationFactory.Set(list,
                icon,
                Icon.CatalogIdProperty,
                SR.Bluetooth));

            part3.Customizations.Add(OperationFactory.Set(list,
                wifiLabel,
                Label.TextProperty,
                SR.Bluetooth));

            part3.Customizations.Add(OperationFactory.Set(list,
              valueLabel,
              Label.TextProperty,
              SR.Off));

            list.Items.Add(new Infragistics.Prototypes.Model.Views.Controls.ListItem { Content = part3 });
		}
	}
} 
