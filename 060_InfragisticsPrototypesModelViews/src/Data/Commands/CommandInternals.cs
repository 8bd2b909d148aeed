using Infragistics.Models.Data;
using System;
using System.CodeDom.Compiler;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    [GeneratedCode( "Infragistics.Models.Data.Language", "1.0.0.0" )]
    internal static class CommandInternals
    {
        public static Object GetAppliedWhiles( DataObject obj )
		{
			return AppliedWhilesExtensionProperty.GetValue( obj );
		}

		public static void SetAppliedWhiles( DataObject obj, Object value )
		{
			AppliedWhilesExtensionProperty.SetValue( obj, value );
		}

		private static void LoadTypeMembers( DataType type, DataCollection<DataMember> collection )
		{
			collection.Capacity = 1;
			collection.Add( AppliedWhilesExtensionProperty );
		}

		public static readonly DataType DataTypeInstance = new DataType( "Infragistics.Prototypes.Model.Views.Data.Commands", "CommandInternals", DataTypeKind.Class, typeof( CommandInternals ), typeof( DataObject ), null, DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null );
		public static readonly DataProperty AppliedWhilesExtensionProperty = DataProperty.Create( DataTypeInstance, "AppliedWhiles", typeof( object ), null, DataPropertyFlags.Extension | DataPropertyFlags.Transient );
    }
}
