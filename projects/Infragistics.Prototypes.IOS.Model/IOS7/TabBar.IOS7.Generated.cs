using System;
using System.CodeDom.Compiler;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	/// <summary>
	/// Represents a tab bar, which is repsonsible for allowing the user to change quickly between views of the application.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class TabBar : global::Infragistics.Prototypes.IOS.Model.TabBar
	{

		// <summary>
		// The default Icon to use for a new <see cref="TabBar"/>'s first tab item.
		// </summary>
		public const string DefaultIcon = "iOS 7 Bookmarks";

		// <summary>
		// The default icon to use for a new <see cref="TabBar"/>'s second tab item.
		// </summary>
		public const string SecondaryIcon = "iOS 7 Ellipsis";
		
		// <summary>
		// Metadata for the properties of TabBar objects.
		// </summary>
		
		public static readonly global::Infragistics.Models.Data.DataType DataTypeInstance;
		
		/// <summary>
		/// Gets the default foreground for a new <see cref="TabBar"/> item.
		/// </summary>
		protected override global::System.Windows.Media.Color GetDefaultForeground()
		{
			return global::System.Windows.Media.Color.FromArgb((byte)255, (byte)146, (byte)146, (byte)146);
		}

		/// <summary>
		/// Gets the default font size for a new <see cref="TabBar"/> item.
		/// </summary>
		protected override double GetDefaultFontSize()
		{
			return 11d;
		}

		/// <summary>
		/// Gets the default <c>IconFill</c> for a new <see cref="TabBar"/>.
		/// </summary>
		protected override global::System.Windows.Media.Color GetDefaultIconFill()
		{
			return global::System.Windows.Media.Color.FromArgb((byte)255, (byte)146, (byte)146, (byte)146);
		}

		/// <summary>
		/// Gets the default <c>SelectedIconFill</c> for a new <see cref="TabBar"/>.
		/// </summary>
		protected override global::System.Windows.Media.Color GetDefaultSelectedIconFill()
		{
			return global::System.Windows.Media.Color.FromArgb((byte)255, (byte)0, (byte)122, (byte)255);
		}

		/// <summary>
		/// Gets the default <c>SelectedForeground</c> for a new <see cref="TabBar"/>.
		/// </summary>
		protected override global::System.Windows.Media.Color GetDefaultSelectedForeground()
		{
			return global::System.Windows.Media.Color.FromArgb((byte)255, (byte)0, (byte)122, (byte)255);
		}

		/// <summary>
		/// Gets the default <c>StripBackground</c> for a new <see cref="TabBar"/>.
		/// </summary>
		protected override global::System.Windows.Media.Color GetDefaultStripBackground()
		{
			return global::System.Windows.Media.Color.FromArgb((byte)255, (byte)247, (byte)247, (byte)247);
		}
		

		/// <summary>
		/// Adds the default tab items to a new <see cref="TabBar"/>.
		/// </summary>
		private static void LoadDefault(DataObject obj)
		{
			TabBar target = (TabBar)obj;
			target.Items.Add(new TabBarItem
			{
				Header = "Item 1",
				IsSelected = true,

				Icon = new Infragistics.Prototypes.Model.Views.Controls.Icon
				{
					CatalogId = DefaultIcon,
				}
			});

			target.Items.Add(new TabBarItem
			{
				Header = "Item 2",
				Icon = new Infragistics.Prototypes.Model.Views.Controls.Icon
				{
					CatalogId = SecondaryIcon,
				}
			});
		}
		static TabBar()
		{
			DataTypeInstance = new DataType
			(
				"Infragistics.Prototypes.IOS.Model.IOS7",
				"TabBar",
				global::Infragistics.Models.Data.DataTypeKind.Object,
				typeof(TabBar),
				typeof(global::Infragistics.Prototypes.IOS.Model.TabBar),
				null,
				(type) => new TabBar(),
				null,
				null
			);


			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			global::Infragistics.Prototypes.Model.Primitives.Position addSlideMenuBuilderToolboxDraggingPos1 = new Infragistics.Prototypes.Model.Primitives.Position(0, -24);

			ControlDesignMetadata metadata_tabsDesignBuilder = new ControlDesignMetadata
			{
				Width = 300d,
				Height = 350d,
				MinHeight = 70,
				MinWidth = 130,
				Index = 1,
				Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Container,
				ControlName = "Tabs",
				LoadDefault = LoadDefault,
				BlocksSelectionBehind = true,
				ToolboxDraggingPosition = Infragistics.Prototypes.Model.Design.ToolboxDraggingPositions.CenterBottom,
				ToolboxDraggingOffset = addSlideMenuBuilderToolboxDraggingPos1,

				Fixed = true,
				ImageResource = "IOS7TabBarImage"
			};
			metadata_tabsDesignBuilder.SearchTerms.Capacity = 2;
			metadata_tabsDesignBuilder.SearchTerms.Add("Container");
			metadata_tabsDesignBuilder.SearchTerms.Add("Layout");

			DataObjectImpl.AddMetadata(DataTypeInstance, metadata_tabsDesignBuilder);
		}

		/// <summary>
		/// Initializes a new instance of <see cref="global::Infragistics.Prototypes.IOS.Model.IOS7.TabBar"/>.
		/// </summary>
		public TabBar()
		{
		}

		/// <summary>
		/// Gets the <see cref="DataType"/> that represents the type of the instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
	}
}
