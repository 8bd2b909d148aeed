using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Operations;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Collections.Generic;
using System.Windows;
using Colors = System.Windows.Media.Colors;
using Point = Infragistics.Prototypes.Model.Views.Controls.Shapes.Point;
using Polyline = Infragistics.Prototypes.Model.Views.Controls.Shapes.Polyline;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;
using Orientation = Infragistics.Prototypes.Model.Views.Controls.Orientation;
using Thickness = System.Windows.Thickness;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Settings : List
    {
        #region Static

        public static readonly Infragistics.Models.Data.DataType DataTypeInstance;

        static Settings()
        {
            DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.IOS.Model.IOS7", "Settings",
                Infragistics.Models.Data.DataTypeKind.CompositeType, typeof(Settings), typeof(List), null, (DataType t) => new Settings(), null, null);

            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

            Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata metadata1 = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
            metadata1.Width = 320D;
            metadata1.Height = Double.NaN;
            metadata1.Index = 8;
            metadata1.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.iOS;

            Infragistics.Models.Data.DataCollection<string> list1 = metadata1.SearchTerms;
            list1.Capacity = 2;
            list1.Add("Settings");
            list1.Add("Options");

            metadata1.ControlName = SR.Settings;
            metadata1.ImageResource = "IOSRepeaterImage";
            metadata1.LoadDefault = LoadDefault;
            metadata1.HasHorizontalAutoSize = true;
            metadata1.HasVerticalAutoSize = true;

            Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, metadata1);
        }

        #endregion Static

        #region Constructors
        public Settings()
        {
            
        }
        #endregion //Constructors

        #region Methods

        #region Public
            #region GetDataType
            /// <summary>
            /// Gets the <see cref="DataType"/> of the current object.
            /// </summary>
            /// <returns>The <see cref="DataType"/> of the current object.</returns>
            public override Infragistics.Models.Data.DataType GetDataType()
            {
                return DataTypeInstance;
            }
            #endregion //GetDataType
        #endregion Public

        #region Internal
            #region LoadDefault
            /// <summary>
            /// Loads default values
            /// </summary>
            /// <param name="obj"><see cref="DataObject"/> instance that contains data that should be loaded with default values.</param>
            public static void LoadDefault(Infragistics.Models.Data.DataObject obj)
            {
                Settings list = (Settings)obj;
                list.Thickness = new Thickness(0.0, 0.0, 0.0, 0.0);
                list.Background = Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);
                Container item1Container = new Container() { ClipToContainer = true };
                ListItemContent item1 = new ListItemContent() { Content = item1Container, Thickness = new Thickness(0), Padding = new Thickness(0.0, 0.0, 0.0, 0.0) };
                Panel.LayoutExtensionProperty.SetValue(item1, Layout.Centered);
                BoundsHelper.SetBounds(item1, Bounds.Create(0, 0, 0, 44, 0, int.MaxValue, 0, int.MaxValue, true, false));
                list.Template = new Template() { Content = item1 };
                Label item1FormatLabel = new Label() { Text = SR.Item1, FontSize = 16, FontStyle = FontStyle.Normal, Foreground = Colors.Black };
                BoundsHelper.SetBounds(item1FormatLabel, Bounds.CreateAutoSize(15, 12, 0, 0));
                item1Container.Add(item1FormatLabel);
                Line item1Stroke = new Line()
                {
                    
                    Thickness = 1D,
                    Color = Color.FromArgb(0xFF, 0xC8, 0xC7, 0xBA)
                };
                BoundsHelper.SetBounds(item1Stroke, Bounds.Create(16, 0, 305, 3));
                item1Stroke.StartPoint = new Point() { X = 5D };
                item1Stroke.Segments.Add(new Segment() { EndPoint = new Point() { X = 310D } });
                item1Container.Add(item1Stroke);
                SharedPart item1Shared = new SharedPart();
                item1Shared.Customizations.Add(OperationFactory.Set(list, item1FormatLabel, Container.BoundsExtensionProperty, Bounds.CreateAutoSize(15, 10, 0, 0)));
                item1Shared.Customizations.Add(OperationFactory.Set(list, item1, Container.BoundsExtensionProperty, Bounds.Create(0, 0, 0, 42, 0, int.MaxValue, 0, int.MaxValue, true, false)));
                item1Shared.Customizations.Add(OperationFactory.Remove(null, item1Stroke.ParentContainer.Children, item1Stroke));
                list.Items.Add(new ListItem() { Content = item1Shared });
                SharedPart item1Shared1 = new SharedPart();
                item1Shared1.Customizations.Add(OperationFactory.Set(list, item1FormatLabel, Label.TextProperty, SR.Item2));
                list.Items.Add(new ListItem() { Content = item1Shared1 });
                SharedPart item1Shared2 = new SharedPart();
                item1Shared2.Customizations.Add(OperationFactory.Set(list, item1FormatLabel, Label.TextProperty, SR.Item3));
                list.Items.Add(new ListItem() { Content = item1Shared2 });
            }
            #endregion LoadDefault
        #endregion Internal

        #region Protected
            #region PropertyGetters
            #endregion PropertyGetters
        #endregion Protected

        #region Private
        #endregion Private

        #endregion Methods
    }
}
