namespace Infragistics.Prototypes.IOS.Model
{
    using Infragistics.Models.Data;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class TabBarItemsModeDataType
	{
		/// <summary>
		/// Gets the data type instance that represents the <see cref="Infragistics.Prototypes.IOS.Model.TabBarItemsMode"/>.
		/// </summary>
		#pragma warning disable 109
		public static readonly new DataEnumType Instance = new DataEnumType("Infragistics.Prototypes.IOS.Model", "TabBarItemsMode", typeof(Infragistics.Prototypes.IOS.Model.TabBarItemsMode), t => Infragistics.Prototypes.IOS.Model.TabBarItemsMode.Fixed, false);
		#pragma warning restore 109

		static TabBarItemsModeDataType()
		{
            Instance.Values.Capacity = 2;
			Instance.Values.Add(new DataEnumValue("Fixed", 0));
			Instance.Values.Add(new DataEnumValue("Stretch", 1));

		}
	}
}
