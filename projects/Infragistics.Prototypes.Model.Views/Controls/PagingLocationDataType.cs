using Infragistics.Models.Data;


namespace Infragistics.Prototypes.Model.Views.Controls
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class PagingLocationDataType
	{
		/// <summary>
		/// Represents the <see cref="DataEnumType"/> that describes the members of the <see cref="PagingLocation"/> enumeration.
		/// </summary>
		public static readonly DataEnumType Instance = new DataEnumType( "Infragistics.Prototypes.Model.Views.Controls", "PagingLocation", typeof( PagingLocation ), ( t ) => { return PagingLocation.None; } /* defaultValueFactory */, false/*isFlag*/ );

		static PagingLocationDataType()
		{
			Instance.Values.Capacity = 5;
			Instance.Values.Add( new DataEnumValue( "None", (int)PagingLocation.None ) );
			Instance.Values.Add( new DataEnumValue( "Bottom", (int)PagingLocation.Bottom ) );
			Instance.Values.Add( new DataEnumValue( "Top", (int)PagingLocation.Top ) );
			Instance.Values.Add( new DataEnumValue( "Both", (int)PagingLocation.Both ) );
			Instance.Values.Add( new DataEnumValue( "Hidden", (int)PagingLocation.Hidden ) );
		}
	}
}
