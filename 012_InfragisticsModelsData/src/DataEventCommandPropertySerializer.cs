/*
 * Converts a reference to an event's command property to and from text by resolving the owner data
 * type, finding the named event on it and returning that event's CommandProperty. The plain
 * overloads write the assembly-qualified name and read through the global type catalog. The
 * context overloads let the serialization context produce and resolve the type name. Null or empty
 * text reads as null, and a null object writes as null.
 */
using System;
using Infragistics.Models.Data.Serialization;


namespace Infragistics.Models.Data
{
	/// <summary>
	/// Text form of an event command reference is "&lt;owner type name&gt;.&lt;event name&gt;",
	/// split at a dot.
	/// </summary>
	public class DataEventCommandPropertySerializer :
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

			// Splitting at the last dot lets the owner type name hold dots; the event name holds none.
			string dataTypeName = value.Substring( 0, index );

			DataType currentDataType = DataTypeCatalog.GetDataType( dataTypeName );

			DataEvent evnt = currentDataType.GetEvent(
				value.Substring( index + 1 ), true, true );

			return evnt.CommandProperty;
		}

		public override string ObjectToString(
			DataType type, object obj )
		{
			if ( obj == null )
				return null;

			DataEventCommandProperty prop = ( DataEventCommandProperty )obj;

			return prop.OwnerDataType.AssemblyQualifiedName + "." +
				prop.Event.Name;
		}

		public override object ObjectFromString(
			DataType type, string value, IDataSerializationContext context )
		{
			DataContract.NotNull( context, "context" );

			if ( string.IsNullOrEmpty( value ) )
				return null;

			// Unlike the plain overload, this splits at the first dot. For "A.B.C" the type is "A"
			// and the event name is "B.C", where the plain overload gives "A.B" and "C".
			int index = value.IndexOf( '.' );
			if ( index == -1 || index == value.Length - 1 )
			{
				throw new ArgumentException( SR.InvalidPropertyFormat );
			}

			string dataTypeName = value.Substring( 0, index );

			DataType currentDataType = context.GetType( dataTypeName );

			DataEvent evnt = currentDataType.GetEvent(
				value.Substring( index + 1 ), true, true );

			return evnt.CommandProperty;
		}
		public override string ObjectToString( DataType type,
			object obj, IDataSerializationContext context )
		{
			DataContract.NotNull( context, "context" );

			if ( obj == null )
				return null;

			DataEventCommandProperty prop = ( DataEventCommandProperty )obj;

			return context.GetQualifiedTypeName( prop.OwnerDataType ) + "." +
				prop.Event.Name;
		}
	}
}
