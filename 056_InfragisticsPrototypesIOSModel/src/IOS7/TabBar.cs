using System;
using System.CodeDom.Compiler;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
namespace Infragistics.Prototypes.IOS.Model.IOS7
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class TabBar : Infragistics.Prototypes.IOS.Model.TabBar
    {
        public const string DefaultIcon = "iOS 7 Bookmarks";
        public const string SecondaryIcon = "iOS 7 Ellipsis";
        public static readonly DataType DataTypeInstance;

        protected override System.Windows.Media.Color GetDefaultForeground()
        {
            return System.Windows.Media.Color.FromArgb((byte)255, (byte)146, (byte)146, (byte)146);
        }

        protected override double GetDefaultFontSize()
        {
            return 11d;
        }

        protected override System.Windows.Media.Color GetDefaultIconFill()
        {
            return System.Windows.Media.Color.FromArgb((byte)255, (byte)146, (byte)146, (byte)146);
        }

        protected override System.Windows.Media.Color GetDefaultSelectedIconFill()
        {
            return System.Windows.Media.Color.FromArgb((byte)255, (byte)0, (byte)122, (byte)255);
        }

        protected override System.Windows.Media.Color GetDefaultSelectedForeground()
        {
            return System.Windows.Media.Color.FromArgb((byte)255, (byte)0, (byte)122, (byte)255);
        }

        protected override System.Windows.Media.Color GetDefaultStripBackground()
        {
            return System.Windows.Media.Color.FromArgb((byte)255, (byte)247, (byte)247, (byte)247);
        }

        private static void LoadDefault(DataObject obj)
        {
            TabBar t = (TabBar)obj;
            t.Items.Add(new TabBarItem()
            {
                Header = "Item 1",
                IsSelected = true,
                Icon = new Infragistics.Prototypes.Model.Views.Controls.Icon()
                {
                    CatalogId = TabBar.DefaultIcon
                }
            });
            t.Items.Add(new TabBarItem()
            {
                Header = "Item 2",
                Icon = new Infragistics.Prototypes.Model.Views.Controls.Icon()
                {
                    CatalogId = TabBar.SecondaryIcon
                }
            });
        }

        static TabBar()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "TabBar", DataTypeKind.Object, typeof(TabBar), typeof(Infragistics.Prototypes.IOS.Model.TabBar), null, delegate(DataType t)
            {
                return new TabBar();
            }
            );
            DataObjectImpl.SetMetadataCapacity((DataMember)TabBar.DataTypeInstance, (int)1);
            Position floatingPanelRelativeDraggingOffset = new Position(0, -24);
            DataObjectImpl.AddMetadata((DataMember)TabBar.DataTypeInstance, (object)new Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata()
            {
                Width = 300d,
                Height = 350d,
                MinHeight = 70,
                MinWidth = 130,
                Index = 1,
                Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Layout,
                ControlName = "Tabs",
                LoadDefault = TabBar.LoadDefault,
                BlocksSelectionBehind = true,
                SearchTerms = { "Container", "Layout" },
                ToolboxDraggingPosition = Infragistics.Prototypes.Model.Design.ToolboxDraggingPositions.Relative,
                ToolboxDraggingOffset = floatingPanelRelativeDraggingOffset,
                ImageResource = "IOS7TabBarImage"
            });
        }

        public TabBar()
        {
        }

        public override DataType GetDataType()
        {
            return TabBar.DataTypeInstance;
        }
    }

}
