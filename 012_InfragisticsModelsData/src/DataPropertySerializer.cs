/*
 * Converts a DataProperty reference to text as the owner type name, a dot and the property name.
 * It reads such text back by finding the owner data type and asking it for the named property.
 * Without a context the type name is assembly-qualified and is looked up in DataTypeCatalog; with
 * a context, the context writes and resolves the name. Empty text reads as null, and null writes
 * as null.
 */
using System;
using Infragistics.Models.Data.Serialization;


namespace Infragistics.Models.Data
{
	/// <summary>
	/// Text form of a property reference is "&lt;owner type name&gt;.&lt;property name&gt;", split
	/// at a dot.
	/// </summary>
	public class DataPropertySerializer :
		DataSerializer
	{
		public override object ObjectFromString(
			DataType type, string value )
		{
			if ( string.IsNullOrEmpty( value ) )
				return null;

			int index = value.LastIndexOf( '.' );
			if ( index == -1 || index == value.Length - 1 )
			{
				throw new ArgumentException( SR.InvalidPropertyFormat );
			}

			// Everything before the last dot is the type name, so the type name may itself
			// contain dots.
			string dataTypeName = value.Substring( 0, index );

			DataType currentDataType = DataTypeCatalog.GetDataType( dataTypeName );
			DataProperty prop = currentDataType.GetProperty(
				value.Substring( index + 1 ), true, true, true );

			return prop;
		}

		public override string ObjectToString(
			DataType type, object obj )
		{
			if ( obj == null )
				return null;

			DataProperty dataProp = ( DataProperty )obj;

			return dataProp.OwnerDataType.AssemblyQualifiedName + "." +
				dataProp.Name;
		}

		public override object ObjectFromString(
			DataType type, string value, IDataSerializationContext context )
		{
			DataContract.NotNull( context, "context" );

			if ( string.IsNullOrEmpty( value ) )
				return null;

			// Splits at the first dot, so the type name that comes from the context is taken to
			// hold none. For "A.B.C" the type is "A" and the property name is "B.C".
			int index = value.IndexOf( '.' );
			if ( index == -1 || index == value.Length - 1 )
			{
				throw new ArgumentException( SR.InvalidPropertyFormat );
			}

			string dataTypeName = value.Substring( 0, index );

			DataType currentDataType = context.GetType( dataTypeName );
			DataProperty prop = currentDataType.GetProperty(
				value.Substring( index + 1 ), true, true, true );

			return prop;
		}
		public override string ObjectToString( DataType type,
			object obj, IDataSerializationContext context )
		{
			DataContract.NotNull( context, "context" );

			if ( obj == null )
				return null;

			DataProperty dataProp = ( DataProperty )obj;

			return context.GetQualifiedTypeName( dataProp.OwnerDataType ) + "." +
				dataProp.Name;
		}
	}
}
