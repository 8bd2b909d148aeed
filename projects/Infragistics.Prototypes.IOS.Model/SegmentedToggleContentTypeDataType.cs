using Infragistics.Models.Data;

namespace Infragistics.Prototypes.IOS.Model
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
	public static class SegmentedToggleContentTypeDataType
	{
		public static readonly DataEnumType Instance;
		
		static SegmentedToggleContentTypeDataType() 
		{
			Instance = new DataEnumType( "Infragistics.Prototypes.IOS.Model", "SegmentedToggleContentType",
				typeof(SegmentedToggleContentType), t=>SegmentedToggleContentType.Text, false );
			Instance.Values.Capacity = 2;
			Instance.Values.Add(new DataEnumValue("Text", 0));
			Instance.Values.Add(new DataEnumValue("Icon", 1));

		}
	}
}
