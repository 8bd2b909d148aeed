using Infragistics.Models.Data;

namespace Infragistics.Prototypes.IOS.Model
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
	public static class TabBarItemsModeDataType
	{
		public static readonly DataEnumType Instance;
		
		static TabBarItemsModeDataType() 
		{
			Instance = new DataEnumType( "Infragistics.Prototypes.IOS.Model", "TabBarItemsMode",
				typeof(TabBarItemsMode), t=>TabBarItemsMode.Fixed, false );
			Instance.Values.Capacity = 2;
			Instance.Values.Add(new DataEnumValue("Fixed", 0));
			Instance.Values.Add(new DataEnumValue("Stretch", 1));

		}
	}
}
