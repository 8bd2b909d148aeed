/*
 * Base for text converters of data values. Subclasses supply the two context-free conversions.
 * Unless overridden, the context overloads require a non-null context, then ignore it and fall
 * back to those conversions.
 */
namespace Infragistics.Models.Data.Serialization
{
	public abstract class DataSerializer
	{
		protected DataSerializer()
		{
		}

		public abstract object ObjectFromString( DataType type, string value );
		public abstract string ObjectToString( DataType type, object obj );

		public virtual object ObjectFromString( DataType type, string value, IDataSerializationContext context )
		{
			DataContract.NotNull( context, "context" );

			return this.ObjectFromString( type, value );
		}

		public virtual string ObjectToString( DataType type, object obj, IDataSerializationContext context )
		{
			DataContract.NotNull( context, "context" );

			return this.ObjectToString( type, obj );
		}

		public static void Write( IDataPropertyWriter writer, DataObject obj )
		{
			obj.Write( writer );
		}
	}
}
