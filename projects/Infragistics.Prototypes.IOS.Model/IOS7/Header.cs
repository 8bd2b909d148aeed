using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;
namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Header : Infragistics.Prototypes.IOS.Model.Header
	{
		public static readonly DataType DataTypeInstance;
		protected override System.Windows.Media.Color GetDefaultBackground()
		{
			return System.Windows.Media.Color.FromArgb(255, 246, 246, 247);
		}
		protected override System.Windows.Media.Color GetDefaultForeground()
		{
			return System.Windows.Media.Colors.Black;
		}
		protected override double GetDefaultFontSize()
		{
			return 16;
		}

		static Header()
		{
			DataTypeInstance = new DataType(typeof(Header).Namespace, "Header", DataTypeKind.Object, typeof(Header), typeof(Infragistics.Prototypes.IOS.Model.Header), null, (DataType t) => { { return new Header(); } }, null, null);
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

			var tMetadata = new ControlDesignMetadata()
			{
				Height = 45, // IOS7 has a height of 44, but it's best if it's odd, so the separator can be centered, so we set height to 45
				MinHeight = 20,
				Width = 320,
				Index = 0,
				Category = ControlCategory.Container
			};

			tMetadata.SearchTerms.Capacity = 2;
			tMetadata.SearchTerms.Add("Section");
			tMetadata.SearchTerms.Add("Title");

			tMetadata.ControlName = SR.Header;
			tMetadata.ImageResource = "IOS7HeaderImage";
			tMetadata.TextProperty = TextProperty;
			tMetadata.LoadDefault = (obj) => Infragistics.Prototypes.IOS.Model.Header.LoadDefault(obj);
			DataObjectImpl.AddMetadata(DataTypeInstance, tMetadata);
		}
		public Header() { }
#pragma warning disable 1591
		public override DataType GetDataType() { return DataTypeInstance; }
#pragma warning restore 1591
	}
}
