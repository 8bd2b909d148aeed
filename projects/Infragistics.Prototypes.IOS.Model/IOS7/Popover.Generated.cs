using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;
namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public partial class Popover
	{
		public static readonly DataType DataTypeInstance;
		protected override System.Windows.Media.Color GetDefaultBackground()
		{
			return System.Windows.Media.Color.FromArgb(255, 248, 248, 248);
		}

		static Popover()
		{
			DataTypeInstance = new DataType(typeof(Popover).Namespace, "Popover", DataTypeKind.Object, typeof(Popover), typeof(Infragistics.Prototypes.IOS.Model.Popover), null, (DataType t) => { { return new Popover(); } }, null, null);
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

			var tMetadata = new ControlDesignMetadata()
			{
				Width = 322,
				Height = 300,
				MinWidth = 70,
				MinHeight = 50,
				Category = ControlCategory.Container,
				ResizeDirection = ResizeDirections.All,
				Index = 4,
			};

			tMetadata.SearchTerms.Capacity = 3;
			tMetadata.SearchTerms.Add("View");
			tMetadata.SearchTerms.Add("Container");
			tMetadata.SearchTerms.Add("Menu");
			tMetadata.ControlName = SR.Popover;
			tMetadata.ImageResource = "IOS7PopoverImage"; 
			DataObjectImpl.AddMetadata(DataTypeInstance, tMetadata);
		}

		public Popover() { }
#pragma warning disable 1591
		public override DataType GetDataType() { return DataTypeInstance; }
#pragma warning restore 1591
	}
}
