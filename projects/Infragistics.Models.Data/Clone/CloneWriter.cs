using System;
using System.Collections.Generic;
using Infragistics.Models.Data.Serialization;
namespace Infragistics.Models.Data.Clone {
	/// <summary>
	/// Deep-copies DataObject graphs. Each source maps to exactly one clone, so shared references
	/// and cycles stay shared in the copy. Call Reset between unrelated clones, or earlier clones
	/// are reused.
	/// </summary>
	public class CloneWriter : IDataPropertyWriter {
		///<summary>Mapping used for identity preservation; maps each source object to the clone created for that source.</summary>
		
		private readonly Dictionary<object, object> _identityMap;
		
		///<summary>Inverse mapping of _identityMap.</summary>
		
		private readonly Dictionary<object, object> _cloneToSource;
		
		private readonly CloneContext _context;
		/// <summary>
		/// This is the object whose properties the Write callbacks currently fill. CopyTo saves and
		/// restores it around each nested copy.
		/// </summary>
		private DataObject _target; // target during shallow writes

		public CloneWriter(CloneContext context, bool mapCloneToSource) {
			_identityMap = new Dictionary<object, object>();
			_cloneToSource = mapCloneToSource ? new Dictionary<object, object>() : null;
			_context = context;
		}
		
		public CloneWriter(bool cloneId, bool mapCloneToSource) : this(new CloneContext(cloneId), mapCloneToSource)
		{}
		
		public CloneWriter(CloneContext context) : this(context, false)
		{}
		
		public CloneWriter(bool cloneId) : this(new CloneContext(cloneId))
		{}

		public CloneWriter() : this(false)
		{}

		public virtual object GetClone(object source)
		{
			// This throws KeyNotFoundException if the source has not been cloned by this writer.
			return _identityMap[source];
		}

		public virtual bool TryGetClone(object source, out object clone)
		{
			return _identityMap.TryGetValue(source, out clone);
		}

		public virtual object GetSource(object clone)
		{
			return _cloneToSource[clone];
		}

		public virtual bool TryGetSource(object clone, out object source)
		{
			if (_cloneToSource == null)
			{
				throw DataContract.RaiseInvalidOperationException("Clone to source mapping not enabled during creation.");
			}
			return _cloneToSource.TryGetValue(clone, out source);
		}

		#region Cloning

		public T Clone<T>(T source) where T : DataObject {
			bool newInstanceCreated;
			// If the source was already cloned by an earlier call, the existing clone is returned
			// without being refilled.
			T clone = New<T>(source, null, out newInstanceCreated);
			if (newInstanceCreated) {
				CopyTo(null, source, clone);
			}

			CloneEnded(source);

			return clone;
		}

		public void Reset() {
			ClearMap();
			_target = null;
		}

		#endregion Cloning

		#region IDataPropertyWriter interface

		void IDataPropertyWriter.WriteBool(DataProperty property, bool value) {
			WritePrimitive(property, value);
		}

		void IDataPropertyWriter.WriteByte(DataProperty property, byte value) {
			WritePrimitive(property, value);
		}

		void IDataPropertyWriter.WriteByteArray(DataProperty property, byte[] buffer) {
			WritePrimitive(property, buffer);
		}

		void IDataPropertyWriter.WriteByteArray(DataProperty property, byte[] buffer, int offset, int count) {
			// Only buffer[offset..offset+count) is copied into a new array. For example, offset 2
			// and count 3 give a 3-byte array.
			var copy = new byte[count];
			Array.Copy(buffer, offset, copy, 0, count);
			WritePrimitive(property, copy);
		}

		void IDataPropertyWriter.WriteChar(DataProperty prop, char value) {
			WritePrimitive(prop, value);
		}

		void IDataPropertyWriter.WriteCollection(DataProperty property, IDataCollection source) {
			if (IgnoreProperty(property)) {
				return;
			}

			if (source != null) {
				bool newInstanceCreated;
				// The collection is not assigned. The target's own collection, read through the
				// getter, is filled in place. A null source leaves it untouched.
				var collectionClone = NewCollection(source, property, _target, out newInstanceCreated);
				if (newInstanceCreated) {
					CopyTo(property, (DataObject) source, collectionClone);
				}
			}
		}

		void IDataPropertyWriter.WriteDataObject(DataProperty property, DataObject obj) {
			if (IgnoreProperty(property)) {
				return;
			}

			if (obj != null) {
				// Values of immutable types are shared and never mapped.
				if (ShallowCopy(property)) {
					SetProperty(_target, property, obj);
					return;
				}
				bool newInstanceCreated;
				// New maps obj before CopyTo runs. A reference back to obj during its own copy
				// therefore resolves to this clone instead of recursing.
				DataObject clone = New(obj, property, out newInstanceCreated);
				SetProperty(_target, property, clone);
				if (newInstanceCreated) {
					CopyTo(property, obj, clone);
				}
			}
			else {
				SetProperty(_target, property, null);
			}
		}

		void IDataPropertyWriter.WriteDateTime(DataProperty property, DateTime value) {
			WritePrimitive(property, value);
		}

		void IDataPropertyWriter.WriteDecimal(DataProperty property, decimal value) {
			WritePrimitive(property, value);
		}

		void IDataPropertyWriter.WriteDouble(DataProperty property, double value) {
			WritePrimitive(property, value);
		}

		void IDataPropertyWriter.WriteEnum(DataProperty property, Enum value, bool flags) {
			WritePrimitive(property, value);
		}

		void IDataPropertyWriter.WriteFloat(DataProperty property, float value) {
			WritePrimitive(property, value);
		}

		void IDataPropertyWriter.WriteGuid(DataProperty property, Guid value) {
			WritePrimitive(property, value);
		}

		void IDataPropertyWriter.WriteInt(DataProperty property, int value) {
			WritePrimitive(property, value);
		}

		void IDataPropertyWriter.WriteLong(DataProperty property, long value) {
			WritePrimitive(property, value);
		}

		void IDataPropertyWriter.WriteArray(DataProperty property, Array array) {
			if (IgnoreProperty(property)) {
				return;
			}

			if (array == null) {
				SetProperty(_target, property, null);
				return;
			}

			// An array of primitives should not be a DataArray, as a DataArray is a DataObject 
			// and all DataObjects are actually collections. So when the DataObject is added to something like 
			// an array, you'll have an array to another array which will fail when the binding occurs. Just 
			// clone the array in this case.
			Type arrayItemType = array.GetType().GetElementType();

			object clone;
			// If the same array instance appears twice, both places get the same clone.
			if (!TryGetClone(array, out clone))
			{
				// Elements are deep-copied only when the element type is DataObject or derives
				// from it and the property is not immutable.
				if (!arrayItemType.IsPrimitive
					&& (arrayItemType.IsSubclassOf(typeof(DataObject)) || arrayItemType == typeof(DataObject))
					&& !ShallowCopy(property))
				{
					// set up a new array of data objects containing the clones of the references
					var clonedArray = Array.CreateInstance(arrayItemType, array.Length);
					// Mapped before the elements are copied, so a reference back to this array
					// during the copy finds this clone.
					Map(array, clonedArray);
					for (int i = 0; i < array.Length; i++)
					{
						var obj = array.GetValue(i) as DataObject;

						if (obj != null)
						{
							bool newInstanceCreated;
							DataObject itemClone = New(obj, property, out newInstanceCreated);
							clonedArray.SetValue(itemClone, i);

							if (newInstanceCreated)
							{
								CopyTo(property, obj, itemClone);
							}
						}
						else {
							clonedArray.SetValue(null, i);
						}
					}

					clone = clonedArray;
				}
				else {
					// object, primitive or immutable array items are copied by ref
					clone = array.Clone();
					Map(array, clone);
				}
			}

			SetProperty(_target, property, clone);
		}

		void IDataPropertyWriter.WriteObject(DataProperty property, object obj) {
			if (IgnoreProperty(property)) {
				return;
			}

			// ("if property is Primitive or Enum (Type property) whether that object type is some primitive or an enum..."
			if ((property.Type.IsPrimitiveType && property.Type != DataBuiltInTypes.Object)
				|| property.Type.IsEnumType) {
				SetProperty(_target, property, obj);
			}
			else {
				var dataObj = obj as DataObject;
				if (dataObj != null) {
					((IDataPropertyWriter) this).WriteDataObject(property, dataObj);
				}
				else {
					var array = obj as Array;
					if (array != null) {
						((IDataPropertyWriter) this).WriteArray(property, array);
					}
					else {
						SetProperty(_target, property, obj);
					}
				}
			}
		}

		void IDataPropertyWriter.WriteShort(DataProperty property, short value) {
			WritePrimitive(property, value);
		}

		void IDataPropertyWriter.WriteString(DataProperty property, string value) {
			WritePrimitive(property, value);
		}

		#endregion IDataPropertyWriter interface

		/// <summary>
		/// Sets the clone value onto the cloned target's property.
		/// Override this method to perhaps do validation, fix references, etc.
		/// There would most usually be an explicit call into the base implementation from any override implementation of this method.
		/// </summary>
		/// <param name="target">The property on the clone target.</param>
		/// <param name="property">The Data Property.</param>
		/// <param name="clonedValue">The clone.</param>
		
		protected virtual void SetProperty(DataObject target, DataProperty property, object clonedValue) {
			property.SetValueEvenReadOnly(target, clonedValue);
		}

		/// <summary>
		/// Called after the entire clone has been created (after all properties have been
		/// written).
		/// </summary>
		/// <param name="source">The original source data object that was cloned</param>
		
		protected virtual void CloneEnded(DataObject source) {
			
		}

		protected virtual void CopyTo(DataProperty property, DataObject source, DataObject target) {
			DataContract.NotNull(source, "source");
			DataContract.NotNull(target, "target");

			// The Write callbacks set values on _target, and nested CopyTo calls reassign it. The
			// parent target is therefore restored afterwards.
			var parentTarget = _target;
			_target = target;

			source.Write(this);

			var srcColl = source as IDataCollection;
			if (srcColl != null) 
			{
				// A target cloned from a collection must itself implement IDataCollection, or this
				// cast throws.
				var targetColl = (IDataCollection)_target;

				// Items are shared rather than cloned when the property is immutable or the item
				// type is a non-Object primitive.
				if ((property != null && ShallowCopy(property)) ||
					((srcColl.ItemType.IsPrimitiveType && srcColl.ItemType != DataBuiltInTypes.Object)))
				{
					// We can simply use AddRange.
					targetColl.AddRange(srcColl);
				}
				else 
				{
					// cache the type and data type if the last item was of the same type as this item (quite likely)
					Type lastSrcType = null;
					DataType lastSrcDataType = null;

					int count = srcColl.Count;
					for (int i = 0; i < count; i++)
					{
						object item = srcColl[i];

						if (item == null) 
						{
							targetColl.Add(null);
							continue;
						}

						DataObject itemSource = item as DataObject;

						if (null != itemSource)
						{ 
							bool newInstanceCreated;
							DataObject itemTarget = this.New(itemSource, property, out newInstanceCreated);
							targetColl.Add(itemTarget);

							if (newInstanceCreated)
							{
								CopyTo(property, itemSource, itemTarget);
							}
						}
						else 
						{
							Type itemType = item.GetType();

							if (itemType.IsPrimitive)
							{
								targetColl.Add(item);
								continue;
							}

							// Looking up the DataType is skipped when consecutive items have the
							// same type.
							if (lastSrcType != itemType)
							{
								lastSrcType = itemType;
								lastSrcDataType = DataTypeCatalog.GetDataType(lastSrcType);
							}

							var dt = lastSrcDataType;
							if (dt.Serializer != null)
							{
								// Items with a serializer are copied by round-tripping them
								// through their string form. Items without one are shared.
								var item2 = dt.Serializer.ObjectFromString(dt, dt.Serializer.ObjectToString(dt, item));
								targetColl.Add(item2);
							}
							else
							{
								targetColl.Add(item);
							}
						}
					}
				}
			}

			_target = parentTarget;

			// give the clone an opportunity to copy custom state from the source
			var cust = target as ICustomCloneable;
			// This runs only after all properties and items are copied, so CopyFrom sees a
			// complete clone.
			if (cust != null)
				cust.CopyFrom(source, _context);
		}

		protected virtual bool IgnoreProperty(DataProperty property) {
			// The identifier is copied only when the context requests CloneId. Otherwise clones
			// get their own identifiers.
			if (property == DataId.UuidExtensionProperty)
				return !_context.CloneId;

			return !property.IsCloneable;
		}

		/// <summary>
		/// Overrides may return an existing instance with isNew false, in which case the caller
		/// skips CopyTo.
		/// </summary>
		protected virtual T CreateInstance<T>(T source, DataProperty property, out bool isNew) where T : DataObject {
			isNew = true;
			var dataType = source.GetDataType();
			var result = dataType.CreateInstance() as T;
			return result;
		}

		protected virtual DataObject NewCollection(IDataCollection source, DataProperty property, DataObject currentTarget, out bool isNew) {
			// for collections, we just create an instance using the getter on the target and map from there.
			// this also ensures we don't hit any issues with TFS34912 where we'll have a mega recursion in collection change
			// events
			object prevClone;
			if (TryGetClone(source, out prevClone))
			{
				isNew = false;
			}
			else
			{
				// This requires currentTarget to be set, because the collection comes from its
				// getter.
				prevClone = property.GetValue(currentTarget);
				Map(source, prevClone);
				isNew = true;
			}

			return (DataObject)prevClone;
		}

		protected virtual T New<T>(T source, DataProperty property, out bool isNew) where T : DataObject {
			object prevClone;
			if (TryGetClone(source, out prevClone)) {
				isNew = false;
				return (T) prevClone;
			}

			var clone = CreateInstance(source, property, out isNew);
			Map(source, clone);

			return clone;
		}

		protected void Map(object source, object clone) {
			// Dictionary.Add throws on a duplicate key. Callers check TryGetClone first, and each
			// clone must belong to only one source.
			_identityMap.Add(source, clone);
			if (_cloneToSource != null) {
				_cloneToSource.Add(clone, source);
			}
		}
		protected void ClearMap() {
			_identityMap.Clear();
			if (_cloneToSource != null)
				_cloneToSource.Clear();
		}
		private void WritePrimitive(DataProperty property, object value) {
			if (!IgnoreProperty(property)) {
				SetProperty(_target, property, value);
			}
		}

		/// <summary>
		/// Immutable property types are shared with the clone instead of being copied.
		/// </summary>
		private static bool ShallowCopy(DataProperty property)
		{
			// An immutable DataObject or collection type marks a property whose value is 
			// shared with the clone rather than copied.
			return property.Type.IsImmutable;
		}
	}
}
