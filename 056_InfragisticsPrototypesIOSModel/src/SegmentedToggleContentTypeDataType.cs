namespace Infragistics.Prototypes.IOS.Model
{
    using Infragistics.Models.Data;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class SegmentedToggleContentTypeDataType
	{
		/// <summary>
		/// Gets the data type instance that represents the <see cref="Infragistics.Prototypes.IOS.Model.SegmentedToggleContentType"/>.
		/// </summary>
		#pragma warning disable 109
		public static readonly new DataEnumType Instance = new DataEnumType("Infragistics.Prototypes.IOS.Model", "SegmentedToggleContentType", typeof(Infragistics.Prototypes.IOS.Model.SegmentedToggleContentType), t => Infragistics.Prototypes.IOS.Model.SegmentedToggleContentType.Text, false);
		#pragma warning restore 109

		static SegmentedToggleContentTypeDataType()
		{
            Instance.Values.Capacity = 2;
			Instance.Values.Add(new DataEnumValue("Text", 0));
			Instance.Values.Add(new DataEnumValue("Icon", 1));

		}
	}
}
