using System;
using System.Collections.Generic;
using System.Linq;
using System.CodeDom.Compiler;

namespace Infragistics.Models.Data.Serialization
{
	/// <summary>
	/// Callback delegates for the asynchronous paths; IAsyncDataReferenceLoader.GetById, for
	/// example, reports through ResultCallback or Errback.
	/// </summary>
	public delegate void ResultEnumerableCallback<T>(IEnumerable<T> response);
	/// <summary>
	/// "in T" makes this delegate contravariant, so a ResultCallback&lt;object&gt; can be passed
	/// where a ResultCallback&lt;DataObject&gt; is expected.
	/// </summary>
	public delegate void ResultCallback<in T>(T response);
	/// <summary>
	/// Receives a failure only as a message string, with no exception object.
	/// </summary>
	public delegate void Errback(string message);
	/// <summary>
	/// Signals completion with no result, as used by the asynchronous ResolveReferences overload.
	/// </summary>
	public delegate void SuccessCallback();


	/// <summary>
	/// An interface used to support an external system that serializes data to a raw BindingExpression string.
	/// </summary>
	public interface IDataBindingsSerializer
	{
		/// <summary>
		/// This method signals that an initial document or Property section is about to be read.
		/// </summary>
		void BeginRead();
		/// <summary>
		/// This method signals that the document or Property section has finished loading and
		/// the next call to <see cref="Read"/> is unlikely.
		/// </summary>
		void EndRead();


		/// <summary>
		/// Called by the DataXmlReader to signal that bindings are being read from the document, and the
		/// implementation should store the information for later.
		/// </summary>
		/// <param name="obj">The owning object.</param>
		/// <param name="property">The serialized data property.</param>
		/// <param name="bindingExpression">The serialized binding expression to cache.</param>
		void Read(DataObject obj, DataProperty property, string bindingExpression);


		/// <summary>
		/// Called by DataXmlWriter when the numbers of properties will be written;
		/// if data is being lazily loaded for a property, this is the chance to definitively
		/// load the actual values.
		/// </summary>
		/// <param name="obj">The object whose properties are about to be written.</param>
		/// <param name="values">The values that have been filtered by DataXmlWriter.</param>
		void LoadBindingsToWrite(DataObject obj, DataPropertyValueCollection values);
	}


	/// <summary>
	/// An interface used to provide custom support for reading and writing a DataObject.
	/// </summary>
	public interface IDataCustomReader
	{
		/// <summary>
		/// Invoked when a custom section is about to be read.
		/// </summary>
		void BeginRead();

		/// <summary>
		/// Invoked when all string-based references have been restored and
		/// the custom section has been loaded.
		/// </summary>
		/// <param name="obj">The object that was loaded (if any).</param>
		void EndRead(object obj);

		/// <summary>
		/// Invoked before an object attribute is about to be read.
		/// </summary>
		/// <param name="obj">An object previously loaded by the custom reader that should be used for input.</param>
		void BeginRead(DataObject obj);


		/// <summary>
		/// Inserts an item into the specified index.
		/// </summary>
		/// <param name="obj">The owning object.</param>
		/// <param name="dataProperty">The property that holds the collection.</param>
		/// <param name="collection">The collection to update.</param>
		/// <param name="index">The index to insert the item.</param>
		/// <param name="item">The item to insert.</param>		
		void InsertItem(DataObject obj, DataProperty dataProperty, IDataCollection collection, int index, object item);
		/// <summary>
		/// Sets the specified property value.
		/// </summary>
		/// <param name="obj">The object associated with the property.</param>
		/// <param name="dataProperty">The property to update.</param>
		/// <param name="value">The value to set.</param>		
		void SetPropertyValue(DataObject obj, DataProperty dataProperty, object value);
	}


	/// <summary>
	/// Provides support for custom output of the DataObject.
	/// </summary>
	public interface IDataCustomWriter
	{
		/// <summary>
		/// Invoked when a new document will be written, and before <see cref="BeginWrite"/> is invoked.
		/// </summary>
		/// <param name="root">The root object to write to the file.</param>
		void BeginDocument(DataObject root);
		/// <summary>
		/// Invoked before an element or attribute is written.
		/// </summary>
		/// <param name="obj">The object to write.</param>
		void BeginWrite(DataObject obj);
		/// <summary>
		/// Invoked when an element or attribute written.
		/// </summary>
		/// <param name="obj">The object to write.</param>
		void EndWrite(DataObject obj);
		/// <summary>
		/// Invoked after all items have been written and the document is finished.
		/// </summary>
		/// <param name="root">The root object that was written.</param>
		void EndDocument(DataObject root);
		/// <summary>
		/// Indicates whether a reference element should be written when this object
		/// has already been written once.
		/// </summary>
		/// <param name="obj">The object to write.</param>
		/// <returns>True if a reference should be written.</returns>
		bool ShouldWriteAsReference(DataObject obj);
		/// <summary>
		/// An opportunity to pre-pare values to be written.  This is useful if the number of items
		/// that need to be written will be calculated differently than the general mechanism used by DataXmlWriter.
		/// </summary>
		/// <param name="obj">The object that owns the collection of PropertyValues.</param>
		/// <param name="values">The values about to be written.</param>
		void PrepareValuesToWrite(DataObject obj, DataPropertyValueCollection values);
	}


	/// <summary>
	/// An interface used to write data properties to a given output.
	/// </summary>
	public interface IDataPropertyWriter
	{
		#region Data Type
		/// <summary>
		/// Writes a short property value.
		/// </summary>
		/// <param name="property">The data property being written.</param>
		/// <param name="value">The value to write.</param>
		void WriteShort(DataProperty property, short value);
		/// <summary>
		/// Writes an int property value.
		/// </summary>
		/// <param name="property">The data property being written.</param>
		/// <param name="value">The value to write.</param>
		void WriteInt(DataProperty property, int value);
		/// <summary>
		/// Writes a long property value.
		/// </summary>
		/// <param name="property">The data property being written.</param>
		/// <param name="value">The value to write.</param>
		void WriteLong(DataProperty property, long value);
		/// <summary>
		/// Writes a float property value.
		/// </summary>
		/// <param name="property">The data property being written.</param>
		/// <param name="value">The value to write.</param>
		void WriteFloat(DataProperty property, float value);
		/// <summary>
		/// Writes a double property value.
		/// </summary>
		/// <param name="property">The data property being written.</param>
		/// <param name="value">The value to write.</param>
		void WriteDouble(DataProperty property, double value);
		/// <summary>
		/// Writes a decimal property value.
		/// </summary>
		/// <param name="property">The data property being written.</param>
		/// <param name="value">The value to write.</param>
		void WriteDecimal(DataProperty property, decimal value);
		/// <summary>
		/// Writes a bool property value.
		/// </summary>
		/// <param name="property">The data property being written.</param>
		/// <param name="value">The value to write.</param>
		void WriteBool(DataProperty property, bool value);
		/// <summary>
		/// Writes a char property value.
		/// </summary>
		/// <param name="property">The data property being written.</param>
		/// <param name="value">The value to write.</param>
		void WriteChar(DataProperty property, char value);
		/// <summary>
		/// Writes a byte property value.
		/// </summary>
		/// <param name="property">The data property being written.</param>
		/// <param name="value">The value to write.</param>
		void WriteByte(DataProperty property, byte value);
		/// <summary>
		/// Writes a string property value.
		/// </summary>
		/// <param name="property">The data property being written.</param>
		/// <param name="value">The value to write.</param>
		void WriteString(DataProperty property, string value);
		/// <summary>
		/// Writes a byte[] array.
		/// </summary>
		/// <param name="property">The data property being written.</param>
		/// <param name="buffer">The value to write.</param>
		void WriteByteArray(DataProperty property, byte[] buffer);
		/// <summary>
		/// Writes a DateTime property value.
		/// </summary>
		/// <param name="property">The data property being written.</param>
		/// <param name="value">The value to write.</param>
		void WriteDateTime(DataProperty property, DateTime value);
		/// <summary>
		/// Writes a GUID property value.
		/// </summary>
		/// <param name="property">The data property being written.</param>
		/// <param name="value">The value to write.</param>
		void WriteGuid(DataProperty property, Guid value);
		#endregion Data Type
	
		/// <summary>
		/// Writes an enumeration property value.
		/// </summary>
		/// <param name="property">The data property being written.</param>
		/// <param name="value">The enum value being written.</param>
		/// <param name="flags">Whether or not this enumeration type represents Flags.</param>
		void WriteEnum(DataProperty property, Enum value, bool flags);
		/// <summary>
		/// Writes a non-object collection value.
		/// </summary>
		/// <param name="property">The data property being written.</param>
		/// <param name="value">The collection to write.</param>
		void WriteCollection(DataProperty property, IDataCollection value);
		/// <summary>
		/// Writes a non-object array value.
		/// </summary>
		/// <param name="property">The data property being written.</param>
		/// <param name="value">The array to write.</param>
		void WriteArray(DataProperty property, Array value);
		/// <summary>
		/// Writes a DataObject value.
		/// </summary>
		/// <param name="property">The data property being written.</param>
		/// <param name="obj">The DataObject to write.</param>
		void WriteDataObject(DataProperty property, DataObject obj);
		/// <summary>
		/// Writes an arbitrary object value.
		/// </summary>
		/// <param name="property">The data property being written.</param>
		/// <param name="obj">The object to write.</param>
		void WriteObject(DataProperty property, object obj);
		/// <summary>
		/// Writes a subset range of the buffer for the data property object.
		/// </summary>
		/// <param name="property">The data property to write into.</param>
		/// <param name="buffer">The buffer to save.</param>
		/// <param name="offset">The offset into the buffer.</param>
		/// <param name="count">The number of bytes to write.</param>
		void WriteByteArray(DataProperty property, byte[] buffer, int offset, int count);
	}



	/// <summary>
	/// An interface for storing references during deferred de-serialization.
	/// </summary>
	public interface IDataReferenceCollector
	{
		/// <summary>
		/// Records a collection slot whose item is known only by id. The arguments match
		/// IDataCustomReader.InsertItem, with itemId taking the place of the item.
		/// </summary>
		void AddCollectionReference(DataObject obj, DataProperty dataProperty, IDataCollection collection, int index, Guid itemId, IDataCustomReader customReader);
		/// <summary>
		/// Records a property whose value is known only by id. The arguments match
		/// IDataCustomReader.SetPropertyValue, with valueId taking the place of the value.
		/// </summary>
		void AddPropertyReference(DataObject obj, DataProperty dataProperty, Guid valueId, IDataCustomReader customReader);
		/// <summary>
		/// Registers an object that is already loaded under valueId.
		/// </summary>
		void AddResolvedReference(Guid valueId, DataObject obj);

		/// <summary>
		/// Try pattern: obj is only meaningful when true is returned.
		/// </summary>
		bool TryGetReference(Guid valueId, out DataObject obj);
		/// <summary>
		/// Three overloads: no loader, a synchronous loader, or an asynchronous loader.
		/// </summary>
		void ResolveReferences();
		/// <summary>
		/// The loader's GetById receives this collector as well, so a loader can record further
		/// references while loading.
		/// </summary>
		void ResolveReferences(IDataReferenceLoader loader);
		/// <summary>
		/// This overload has no return value; its outcome arrives only through callback or errback.
		/// </summary>
		void ResolveReferences(IAsyncDataReferenceLoader loader, SuccessCallback callback, Errback errback);
	}


	/// <summary>
	/// An interface notified when an object reference has been written.
	/// </summary>
	public interface IDataReferenceListener
	{
		/// <summary>
		/// Called for obj after it has been written as a reference, the case chosen through
		/// IDataCustomWriter.ShouldWriteAsReference.
		/// </summary>
		void OnReferenceWritten(DataObject obj);
	}


	/// <summary>
	/// An interface used with DataXmlReader and DataXmlWriter to return referenced objects.
	/// </summary>
	public interface IDataReferenceLoader
	{
		/// <summary>
		/// Synchronous counterpart of IAsyncDataReferenceLoader.GetById. The collector is passed in
		/// so references found inside the returned object can be recorded.
		/// </summary>
		DataObject GetById(Guid id, IDataReferenceCollector collector);
	}


	/// <summary>
	/// An interface used with DataXmlReader and DataXmlWriter to return referenced objects.
	/// </summary>
	public interface IAsyncDataReferenceLoader
	{
		/// <summary>
		/// Delivers the object through callback, or the failure through errback, instead of a
		/// return value, so the lookup may complete later.
		/// </summary>
		void GetById(Guid id, IDataReferenceCollector collector, ResultCallback<DataObject> callback, Errback errback);
	}



	/// <summary>
	/// A serialization context used as a flag to make decisions during serialization.
	/// </summary>
	public interface IDataSerializationContext
	{
		/// <summary>
		/// Gets the qualified type name for use by the DataXmlWriter where the namespace and type name are combined
		/// with a colon.
		/// </summary>
		/// <param name="type">The type to get the qualified name for.</param>
		/// <returns>The qualified name, or null to ignore the type.</returns>
		string GetQualifiedTypeName(DataType type);
		/// <summary>
		/// Gets the type based on the specified name.
		/// </summary>
		/// <param name="typeName">The type name being requested.</param>
		/// <returns>The type with the specified name, or null.</returns>
		DataType GetType(string typeName);
		/// <summary>
		/// Gets the prefix that should be used with the specified parent type.
		/// </summary>
		/// <param name="type">The parent type.</param>
		/// <returns>The prefix to use, or null for no prefix.</returns>
		string GetPrefix(DataType type);
		/// <summary>
		/// Gets an argument to use during deserialization.
		/// </summary>
		/// <param name="property">The deserialized property.</param>
		/// <returns>The argument to pass to the property (this may be an object, a function, etc.)</returns>
		object GetArgument(DataProperty property);
	}
}
