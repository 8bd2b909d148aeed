using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Operations;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;
using Point = Infragistics.Prototypes.Model.Views.Controls.Shapes.Point;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	[System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class AdvancedSettings : List
	{
		/// <summary>
		/// The DataType corresponding to this class.
		/// </summary>
		public static readonly DataType DataTypeInstance;
		/// <summary>
		/// Loads the default values of a AdvancedSettings object.
		/// </summary>
		public static void LoadDefault(DataObject obj)
		{
			var o = (AdvancedSettings)obj;
			o.CornerRadius = new System.Windows.CornerRadius();
			o.Thickness = new System.Windows.Thickness();
			o.Background = System.Windows.Media.Colors.White;
			var i1 = new Container
			{
				ClipToContainer = true
			};
			var i2 = new ListItemContent
			{
				Content = i1,
				Color = System.Windows.Media.Colors.White,
				Thickness = new System.Windows.Thickness(),
				Padding = new System.Windows.Thickness()
			};
			Panel.LayoutExtensionProperty.SetValue(i2, Layout.HorizontalLeft | Layout.VerticalTop | Layout.StretchToSize);
			BoundsHelper.SetBounds(i2, Bounds.Create(0, 0, 0, 44, 0, int.MaxValue, 0, int.MaxValue, true, false));
			o.Template = new Template
			{
				Content = i2
			};
			var i3 = new Label
			{
				Text = SR.Setting,
				FontSize = 16,
				FontStyle = FontStyle.Bold,
				Foreground = System.Windows.Media.Colors.Black
			};
			BoundsHelper.SetBounds(i3, Bounds.CreateAutoSize(59, 12, 0, 0));
			i1.Add(i3);
			var i4 = new Label
			{
				Text = SR.On,
				FontSize = 16,
				Align = System.Windows.TextAlignment.Right,
				Foreground = System.Windows.Media.Color.FromArgb(255, 144, 144, 144)
			};
			BoundsHelper.SetBounds(i4, Bounds.Create(195, 12, 90, 22));
			i1.Add(i4);
			var i5 = new Icon
			{
				CatalogId = SR.GreaterThan,
				Color = System.Windows.Media.Color.FromArgb(255, 144, 144, 144)
			};
			BoundsHelper.SetBounds(i5, Bounds.CreateAutoSize(291, 16, 15, 15));
			i1.Add(i5);
			var i6 = new ContainerBox
            {
				Background = System.Windows.Media.Color.FromArgb(255, 0, 112, 255),
				CornerRadius =new System.Windows.CornerRadius(6, 6, 6, 6),
				Thickness = new System.Windows.Thickness()
			};
			BoundsHelper.SetBounds(i6, Bounds.Create(15, 8, 29, 29));
			i6.Content =new Container
			{
				ClipToContainer = true
			};
			var i7 = new Icon
			{
				CatalogId = SR.Gears,
				Color = System.Windows.Media.Colors.White
			};
			BoundsHelper.SetBounds(i7, Bounds.Create(6, 6, 17, 17));
			((Panel)i6.Content).Children.Add(i7);
			i1.Add(i6);
			var separator = new Line();
			separator.Thickness = 1;
			separator.Color = System.Windows.Media.Color.FromArgb(255, 200, 199, 186);
			Line i8 = separator;
			BoundsHelper.SetBounds(i8, Bounds.Create(59, 1, 261, 3));
			i8.StartPoint = new Point
			{
				X = 49
			};
			i8.Segments.Add(new Segment
			{
				EndPoint = new Point
				{
					X = 310
				},
			});
			i1.Add(i8);
			var i9 = new SharedPart();
			i9.Customizations.Add(OperationFactory.Set(o, i3, Panel.BoundsExtensionProperty, Bounds.CreateAutoSize(59, 10, 0, 0)));
			i9.Customizations.Add(OperationFactory.Set(o, i6, Panel.BoundsExtensionProperty, Bounds.Create(15, 6, 29, 29)));
			i9.Customizations.Add(OperationFactory.Set(o, i2, Panel.BoundsExtensionProperty, Bounds.Create(0, 0, 0, 42, 0, int.MaxValue, 0, int.MaxValue, true, false)));
			i9.Customizations.Add(OperationFactory.Remove(null, i8.ParentContainer.Children, i8));
			i9.Customizations.Add(OperationFactory.Set(o, i3, Label.TextProperty, SR.AirplaneMode));
			i9.Customizations.Add(OperationFactory.Set(o, i7, Icon.CatalogIdProperty, SR.Airplane));
			i9.Customizations.Add(OperationFactory.Set(o, i6, ContainerBox.BackgroundProperty, System.Windows.Media.Color.FromArgb(255, 255, 149, 0)));
			i9.Customizations.Add(OperationFactory.Remove(null, i4.ParentContainer.Children, i4));
			i9.Customizations.Add(OperationFactory.Remove(null, i5.ParentContainer.Children, i5));
			var i10 = new Switch
			{
				OnText = SR.On.ToUpper(),
				OffText = SR.Off.ToUpper()
			};
			BoundsHelper.SetBounds(i10, Bounds.CreateAutoSize(254, 7, 0, 0));
			var i11 = new Add
			{
				Property = Panel.ChildrenProperty,
				Target = i1.Id,
				Item = i10
			};
			i9.Customizations.Add(i11);
			o.Items.Add(new ListItem
			{
				Content = i9
			});
			var i12 = new SharedPart();
			i12.Customizations.Add(OperationFactory.Set(o, i3, Label.TextProperty, SR.WiFi));
			i12.Customizations.Add(OperationFactory.Set(o, i7, Icon.CatalogIdProperty, SR.Wireless));
			i12.Customizations.Add(OperationFactory.Set(o, i4, Label.TextProperty, SR.Infragistics));
			o.Items.Add(new ListItem
			{
				Content = i12
			});
			var i13 = new SharedPart();
			i13.Customizations.Add(OperationFactory.Set(o, i7, Icon.CatalogIdProperty, SR.Bluetooth));
			i13.Customizations.Add(OperationFactory.Set(o, i3, Label.TextProperty, SR.Bluetooth));
			i13.Customizations.Add(OperationFactory.Set(o, i4, Label.TextProperty, SR.Off));
			o.Items.Add(new ListItem
			{
				Content = i13
			});
		}
		static AdvancedSettings()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "AdvancedSettings", DataTypeKind.Class, typeof(AdvancedSettings), typeof(List), null, (t) => { return new AdvancedSettings(); }, null, null);
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			var dt_md0 = new ControlDesignMetadata();
			dt_md0.Width = 320;
			dt_md0.Height = double.NaN;
			dt_md0.Index = 7;
			dt_md0.Category = ControlCategory.Card;
			dt_md0.ControlName = SR.AdvancedSettings;
			var i14 = dt_md0.SearchTerms;
			i14.Capacity = 2;
			i14.Add("Iconlist");
			i14.Add("List");
			dt_md0.ImageResource = "IOSAdvancedSettingsImage";
			dt_md0.LoadDefault = LoadDefault;
			dt_md0.HasHorizontalAutoSize = true;
			dt_md0.HasVerticalAutoSize = true;
			DataObjectImpl.AddMetadata(DataTypeInstance, dt_md0);
		}
		/// <summary>
		/// The DataType corresponding to this instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
	}
}
