using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Player
{
	[GeneratedCode( "Infragistics.Models.Data.Language", "1.0.0.0" )]
	public class PlayerProjectExtensions : DataObject
	{
		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.Player", // namespace
			"PlayerProjectExtensions", // name
			DataTypeKind.Concrete, // kind
			typeof( PlayerProjectExtensions ), // clrType
			typeof( DataObject ), // baseType
			null, // interfaceTypes
			delegate { return new PlayerProjectExtensions(); }, // factoryMethod
			LoadTypeMembers, // typeloader
			null // serializer
			);


		public static readonly DataProperty IsEmbeddedExtensionProperty = DataProperty.Create(
			DataTypeInstance, // owner
			"IsEmbedded", // name
			typeof( bool ),
			defaultValue: false,
			flags: DataPropertyFlags.Cached | DataPropertyFlags.Serializable | DataPropertyFlags.ExtensionProperty
			);

		public static readonly DataProperty EmbedRootPathExtensionProperty =
			DataProperty.Create( DataTypeInstance, "EmbedRootPath", typeof( string ), String.Empty, DataPropertyFlags.Extension );

		public PlayerProjectExtensions()
		{
		}

		public static bool GetIsEmbedded( DataObject obj )
		{
			return (bool) IsEmbeddedExtensionProperty.GetValue( obj );
		}

		public static void SetIsEmbedded( DataObject obj, bool value )
		{
			IsEmbeddedExtensionProperty.SetValue( obj, value );
		}

		public static string GetEmbedRootPath( DataObject obj )
		{
			return (string) EmbedRootPathExtensionProperty.GetValue( obj );
		}

		public static void SetEmbedRootPath( DataObject obj, string value )
		{
			EmbedRootPathExtensionProperty.SetValue( obj, value );
		}

		private static void LoadTypeMembers( DataType type, DataCollection<DataMember> collection )
		{
			collection.Capacity = 2;
			collection.Add( IsEmbeddedExtensionProperty );
			collection.Add( EmbedRootPathExtensionProperty );
		}

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
	}
}
