/*
 * Deep-copies a DataObject graph by catching each source object's property writes in a writer that
 * stores them on a new target instead of serializing them. CloneExtensions only builds a
 * CloneWriter, or a subclass that runs a callback or skips chosen properties, and calls its Clone.
 * Clone creates the root clone, and CopyTo then runs DataSerializer.Write against it. Each Write*
 * call either assigns the value to the current _target or creates or finds a child clone and
 * recurses through CopyTo. One identity map, shared across the whole run, returns the same clone
 * for a source met twice, so shared references and cycles keep their shape. Per-property
 * CloneRuleMetadata chooses deep copy, a shared reference, or skipping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data.Clone
{
    /// <summary>
    /// Each overload except the last builds a new writer, so its identity map covers only that one
    /// clone.
    /// </summary>
    public static class CloneExtensions
    {
        /// <summary>
        /// Writer that reports each object it deep-copies, including the root and collections
        /// filled through WriteCollection.
        /// </summary>
        private class OnClonedCloneWriter : CloneWriter
        {
            private readonly Action<DataObject> _onCloned;

            public OnClonedCloneWriter(Action<DataObject> onCloned)
            {
                _onCloned = onCloned;
            }

            /// <summary>
            /// Nested copies run inside base.CopyTo, so a child's callback fires before its
            /// parent's and the root's fires last. Each callback also runs after that target's
            /// ICustomCloneable.CopyFrom.
            /// </summary>
            protected override void CopyTo(DataProperty property, DataObject source, DataObject target)
            {
                base.CopyTo(property, source, target);

                _onCloned(target);
            }
        }

        /// <summary>
        /// Writer that skips a given set of properties on every object in the graph, at any depth.
        /// </summary>
        private class IgnorePropertyCloneWriter : CloneWriter
        {
            private readonly bool _includeUuid;
            private readonly DataProperty[] _ignoredProperties;

            public IgnorePropertyCloneWriter(bool cloneId, DataProperty[] ignoredProperties)
            {
                _includeUuid = cloneId;
                _ignoredProperties = ignoredProperties;
            }

            /// <summary>
            /// Listed properties are always skipped. The base writer here comes from the
            /// parameterless constructor, whose context has CloneId false, so base.IgnoreProperty
            /// reports the uuid property as ignored. The second operand overrides that when cloneId
            /// was true. Example: cloneId true, uuid property not listed gives false || (true
            /// &amp;&amp; (false || false)), which is false, so the uuid is copied.
            /// </summary>
            protected override bool IgnoreProperty(DataProperty property, CloneRuleMetadata rules)
            {
                return Array.IndexOf(_ignoredProperties, property) != -1 ||
                    (base.IgnoreProperty(property, rules) &&
                        (!_includeUuid || (property != DataId.UuidExtensionProperty)));
            }
        }

        /// <summary>
        /// Leaves out the uuid extension property by passing cloneId as false.
        /// </summary>
        public static T Clone<T>(this T source) where T : DataObject
        {
            DataContract.NotNull(source, "source");
            return source.Clone(false);
        }

        /// <summary>
        /// onCloned runs once for every object that is deep-copied, not only for the root.
        /// </summary>
        public static T Clone<T>(this T source, Action<DataObject> onCloned) where T : DataObject
        {
            DataContract.NotNull(source, "source");
            return source.Clone(new OnClonedCloneWriter(onCloned));
        }

        /// <summary>
        /// cloneId true also copies the uuid extension property.
        /// </summary>
        public static T Clone<T>(this T source, bool cloneId) where T : DataObject
        {
            DataContract.NotNull(source, "source");
            return source.Clone(new CloneWriter(cloneId));
        }

        /// <summary>
        /// The context decides whether the uuid is copied, and it is handed to every
        /// ICustomCloneable target's CopyFrom.
        /// </summary>
        public static T Clone<T>(this T source, CloneContext cloneContext) where T : DataObject
        {
            DataContract.NotNull(source, "source");
            return source.Clone(new CloneWriter(cloneContext));
        }

        public static T Clone<T>(this T source, bool cloneId, params DataProperty[] ignoredProperties) where T : DataObject
        {
            DataContract.NotNull(source, "source");
            return source.Clone(new IgnorePropertyCloneWriter(cloneId, ignoredProperties));
        }

        /// <summary>
        /// A reused writer keeps its identity map. Cloning the same source again returns the first
        /// clone without copying, unless Reset was called in between.
        /// </summary>
        public static T Clone<T>(this T source, CloneWriter writer) where T : DataObject
        {
            DataContract.NotNull(source, "source");
            DataContract.NotNull(writer, "writer");
            return writer.Clone(source);
        }
    }


    /// <summary>
    /// Implements IDataPropertyWriter so that DataSerializer.Write, called from CopyTo, pushes
    /// every property value of a source object here. Each value is then applied to _target, the
    /// clone being filled.
    /// </summary>
    public class CloneWriter : IDataPropertyWriter
    {
        # region Member variables

        /// <summary>
        /// Maps source to clone for every object, array and collection cloned so far. An entry is
        /// added before the clone's content is copied, so a reference cycle finds the partly filled
        /// clone instead of recursing forever.
        /// </summary>
        private readonly Dictionary<object, object> _identityMap;
        /// <summary>
        /// Maps clone back to source. It stays null unless mapCloneToSource was true.
        /// </summary>
        private readonly Dictionary<object, object> _cloneToSource;
        /// <summary>
        /// Decides whether the uuid property is copied, and is passed to ICustomCloneable.CopyFrom.
        /// </summary>
        private readonly CloneContext _context;
        /// <summary>
        /// Object that receives the current writes. CopyTo swaps it in and restores it around each
        /// nested copy.
        /// </summary>
        DataObject _target;

        #endregion // Member variables

        #region Constructors

        /// <summary>
        /// Rules used for properties without CloneRuleMetadata, which means a deep copy. It is one
        /// static instance, so changing it would change the default for every writer.
        /// </summary>
        private static readonly CloneRuleMetadata _DefaultRules = new CloneRuleMetadata
                                                                     {Option = CloneOption.Deep};

        /// <summary>
        /// mapCloneToSource enables GetSource and TryGetSource at the cost of a second dictionary.
        /// </summary>
        public CloneWriter(CloneContext context, bool mapCloneToSource)
        {
            _identityMap = new Dictionary<object, object>();
            _cloneToSource = mapCloneToSource ? new Dictionary<object, object>() : null;
            _context = context;
        }

        public CloneWriter(bool cloneId, bool mapCloneToSource)
            : this(new CloneContext(cloneId), mapCloneToSource)
        {
        }

        public CloneWriter(CloneContext context)
            : this(context, false)
        {
        }

        public CloneWriter(bool cloneId)
            : this(new CloneContext(cloneId))
        {
        }

        /// <summary>
        /// Builds a writer with CloneId false and no reverse map.
        /// </summary>
        public CloneWriter()
            : this(false)
        {
        }

        #endregion //Constructors

        #region Internal Methods

        #region GetClone

        /// <summary>
        /// The Dictionary indexer throws KeyNotFoundException for a source this writer has not
        /// cloned.
        /// </summary>
        public virtual object GetClone(object source)
        {
            return _identityMap[source];
        }

        #endregion // GetClone

        #region TryGetClone

        public virtual bool TryGetClone(object source, out object clone)
        {
            return _identityMap.TryGetValue(source, out clone);
        }

        #endregion // TryGetClone

        #region GetSource

        /// <summary>
        /// Works only when the reverse map was enabled at construction.
        /// </summary>
        public virtual object GetSource(object clone)
        {
            return _cloneToSource[clone];
        }

        #endregion // GetSource

        #region TryGetSource

        /// <summary>
        /// Unlike GetSource, reports a missing reverse map as an InvalidOperationException.
        /// </summary>
        public virtual bool TryGetSource(object clone, out object source)
        {
            if (null == _cloneToSource)
                throw DataContract.RaiseInvalidOperationException("Clone to source mapping not enabled during creation.");
            return _cloneToSource.TryGetValue(clone, out source);
        }

        #endregion // TryGetSource

        #region Clone

        /// <summary>
        /// The root goes through New with a null property. If it is already in the map from an
        /// earlier call, that clone is returned without copying again.
        /// </summary>
        public T Clone<T>(T source) where T : DataObject
        {            
            bool isNew;
            T result = New(source, null, out isNew);            

            if (isNew)
            {
                CopyTo(null, (DataObject)source, result);
            }

            // Runs whether or not the root was copied this time. The map is not cleared, so
            // GetClone still works after Clone returns.
            CloneEnded((DataObject)source);

            return result;
        }

        #endregion // Clone

        #region Reset

        /// <summary>
        /// Clears both maps so the next Clone starts a separate graph instead of reusing earlier
        /// clones.
        /// </summary>
        public void Reset()
        {
            ClearMap();
            _target = null;
        }

        #endregion // Reset
        #endregion //Internal Methods

        #region IDataPropertyWriter Members

        #region WriteBool

        void IDataPropertyWriter.WriteBool(DataProperty property, bool value)
        {
            WritePrimitive(property, value);
        }
        #endregion // WriteBool

        #region WriteByte

        void IDataPropertyWriter.WriteByte(DataProperty property, byte value)
        {
            WritePrimitive(property, value);
        }

        #endregion // WriteByte

        #region WriteByteArray

        /// <summary>
        /// The array reference itself is assigned, so source and clone share one buffer.
        /// </summary>
        void IDataPropertyWriter.WriteByteArray(DataProperty property, byte[] buffer)
        {
            WritePrimitive(property, buffer);            
        }

        #endregion // WriteByteArray

        #region WriteByteArray (with offset)

        /// <summary>
        /// Copies only the requested slice. Example: offset 2 and count 3 on a 5-byte buffer yields
        /// a new 3-byte array holding bytes 2 to 4. The result then goes through the plain
        /// overload, so the ignore rules still apply.
        /// </summary>
        void IDataPropertyWriter.WriteByteArray(DataProperty property, byte[] buffer, int offset, int count)
        {            
            byte[] clone = new byte[count];
            Array.Copy(buffer, offset, clone, 0, count);

            ((IDataPropertyWriter) this).WriteByteArray(property, clone);
        }
        #endregion // WriteByteArray (with offset)

        #region WriteChar

        void IDataPropertyWriter.WriteChar(DataProperty prop, char value)
        {
            WritePrimitive(prop, value);
        }
        #endregion // WriteChar

        #region WriteCollection

        /// <summary>
        /// The collection is never assigned. The target's own collection for this property is taken
        /// and filled in place. A null source leaves that collection as it is, whereas
        /// WriteDataObject writes null.
        /// </summary>
        void IDataPropertyWriter.WriteCollection(DataProperty property, IDataCollection source)
        {
            CloneRuleMetadata rules = property.GetMetadata<CloneRuleMetadata>() ?? _DefaultRules;
            if (IgnoreProperty(property, rules))
                return;

            if (source != null)
            {
                bool isNew;
                DataObject result = NewCollection(source, property, _target, out isNew);

                if (isNew)
                {
                    CopyTo(property, (DataObject) source, result);
                }
            }
        }
        #endregion // WriteCollection

        #region WriteDataObject

        void IDataPropertyWriter.WriteDataObject(DataProperty property, DataObject obj)
        {
            CloneRuleMetadata rules = property.GetMetadata<CloneRuleMetadata>() ?? _DefaultRules;
            if (IgnoreProperty(property, rules))
                return;

            if (obj != null)
            {
                // A shallow property shares the source instance and does not map it. A later deep
                // reference to the same object therefore gets its own clone.
                if (ShallowCopy(property, rules))
                {
                    property.SetValueEvenReadOnly(_target, obj);
                    return;
                }

                bool isNew;
                // New returns the existing clone when this source was met before, so two
                // references to one object still point to one clone.
                DataObject result = New(obj, property, out isNew);

                property.SetValueEvenReadOnly(_target, result);

                // If the object was newly created then
                // 'deep' copy the rest of the values.
                if (isNew)
                {
                    // Skipped when the clone already existed, because its content is already
                    // copied or is being copied higher up the stack.
                    CopyTo(property, obj, result);
                }
            }
            else
                property.SetValueEvenReadOnly(_target, null);
        }

        #endregion // WriteDataObject

        #region WriteDateTime
        void IDataPropertyWriter.WriteDateTime(DataProperty property, DateTime value)
        {
            WritePrimitive(property, value);
        }
        #endregion // WriteDateTime

        #region WriteDecimal

        void IDataPropertyWriter.WriteDecimal(DataProperty property, decimal value)
        {
            WritePrimitive(property, value);
        }
        #endregion // WriteDecimal

        #region WriteDouble

        void IDataPropertyWriter.WriteDouble(DataProperty property, double value)
        {
            WritePrimitive(property, value);
        }
        #endregion // WriteDouble

        #region WriteEnum

        void IDataPropertyWriter.WriteEnum(DataProperty property, Enum value, bool flags)
        {
            WritePrimitive(property, value);
        }
        #endregion // WriteEnum

        #region WriteFloat

        void IDataPropertyWriter.WriteFloat(DataProperty property, float value)
        {
            WritePrimitive(property, value);
        }
        #endregion // WriteFloat

        #region WriteGuid

        void IDataPropertyWriter.WriteGuid(DataProperty property, Guid value)
        {
            WritePrimitive(property, value);
        }
        #endregion // WriteGuid

        #region WriteInt

        void IDataPropertyWriter.WriteInt(DataProperty property, int value)
        {
            WritePrimitive(property, value);
        }
        #endregion // WriteInt

        #region WriteLong

        void IDataPropertyWriter.WriteLong(DataProperty property, long value)
        {
            WritePrimitive(property, value);
        }
        #endregion // WriteLong

        #region WriteArray

        void IDataPropertyWriter.WriteArray(DataProperty property, Array array)
        {
            CloneRuleMetadata rules = property.GetMetadata<CloneRuleMetadata>() ?? _DefaultRules;
            if (IgnoreProperty(property, rules))
                return;

            if (array == null)
            {
                property.SetValueEvenReadOnly(_target, null);
                return;
            }

            // Check if we have already cloned this array.
            //   ----------------------------
            Type arrayType = array.GetType().GetElementType();            
            object clone;
            if (!TryGetClone(array, out clone))
            {
                // Only arrays whose element type is DataObject or derived from it are copied
                // element by element. Every other array, including arrays of arrays, goes through
                // Array.Clone, which copies element references.
                if (arrayType.IsPrimitive == false &&
                    (arrayType.IsSubclassOf(typeof(DataObject)) || arrayType == typeof(DataObject)))
                {
                    // In case we need to serialize according
                    // to prop ShallowCopy
                    if (ShallowCopy(property, rules) == false)
                    {

                        // Builds a one-dimensional array of the same element type and length.
                        Array target = Array.CreateInstance(arrayType, array.Length);
                        // Mapped before the elements are copied, so a reference back to this
                        // array during the copy finds this target.
                        Map(array, target);
                        for (int i = 0; i < array.Length; i++)
                        {
                            DataObject obj = array.GetValue(i) as DataObject;
                            if (obj != null)
                            {
                                bool isNew;
                                DataObject result = New(obj, property, out isNew);
                                target.SetValue(result, i);

                                // If the object was newly created then
                                // 'deep' copy the rest of the values.
                                if (isNew)
                                {
                                    CopyTo(property, obj, result);
                                }
                            }
                            else
                            {
                                target.SetValue(null, i);                            
                            }
                        }

                        clone = target;

                    } else {
                        // Under a shallow rule the array is new but its DataObject elements are
                        // shared with the source.
                        clone = array.Clone();   
                    }
                }
                else
                {
                    clone = array.Clone();
                }

                // The deep path has already mapped the array. Checking again avoids a second
                // Dictionary.Add of the same key, which would throw.
                object mapped;
                if (!TryGetClone(array, out mapped))
                    Map(array, clone);
            }

            // An array met earlier gets its existing clone, so two properties sharing one source
            // array share one cloned array.
            property.SetValueEvenReadOnly(_target, clone);
        }
        #endregion // WriteArray

        #region WriteObject

        void IDataPropertyWriter.WriteObject(DataProperty property, object obj)
        {            
            CloneRuleMetadata rules = property.GetMetadata<CloneRuleMetadata>() ?? _DefaultRules;
            if (IgnoreProperty(property, rules))
                return;

            // This is optimized because property values of
            // DataObject's are passed along as dynamic primitive
            // types.
            if (property.Type.IsPrimitiveType && property.Type != DataBuiltInTypes.Object || property.Type.IsEnumType)
            {
                property.SetValueEvenReadOnly(_target, obj);
            }
            else
            {
                DataObject dataObject = obj as DataObject;

                if (dataObject != null)
                {
                    ((IDataPropertyWriter)this).WriteDataObject(property, dataObject);
                    return;
                }

                Array array = obj as Array;
                if (array != null)
                {
                    ((IDataPropertyWriter)this).WriteArray(property, array);
                    return;
                }

                // Null and any other object are assigned by reference.
                property.SetValueEvenReadOnly(_target, obj);                
            }
        }

        #endregion // WriteObject

        #region WriteShort

        void IDataPropertyWriter.WriteShort(DataProperty property, short value)
        {
            WritePrimitive(property, value);
        }
        #endregion // WriteShort

        #region WriteString

        void IDataPropertyWriter.WriteString(DataProperty property, string value)
        {
            WritePrimitive(property, value);
        }
        #endregion // WriteString

        #endregion // IDataPropertyWriter Members

        #region Protected Methods

        #region CloneEnded
        /// <summary>
        /// Hook that runs once per Clone call after the root is done. It does nothing by default.
        /// </summary>
        protected virtual void CloneEnded(DataObject source)
        {
            
        }
        #endregion

        #region CopyTo

        /// <summary>
        /// Copies property values and then collection items from source to target, and finally lets
        /// the target run its own copy logic.
        /// </summary>
        protected virtual void CopyTo(DataProperty property, DataObject source, DataObject target)
        {
            DataContract.NotNull(source, "source");
            DataContract.NotNull(target, "target");           

            // Nested CopyTo calls, made during the Write below, change _target. The saved value is
            // put back so the caller's remaining writes reach its own object.
            DataObject oldTarget = _target;
            _target = target;

            // Serialize the source object to the target.
            DataSerializer.Write(this, source);

            // Collection items are not written as properties, so they are copied here after the
            // property values.
            IDataCollection sc1 = source as IDataCollection;
            if (sc1 != null)
            {
                IDataCollection tc1 = (IDataCollection) _target;
                // Items are shared when the property's rule is shallow or its type immutable, or
                // when the item type is primitive and not Object. For the root the property is
                // null, so only the item type decides.
                if ((property != null && ShallowCopy(property, property.GetMetadata<CloneRuleMetadata>() ?? _DefaultRules)) || 
                    sc1.ItemType.IsPrimitiveType && sc1.ItemType != DataBuiltInTypes.Object)
                {
                    // Primitive type or shalloy copy is equal for item values such 
                    // as references  to data-object type or array. Just copy the item reference.
                    tc1.AddRange(sc1);
                } else
                {
                    // Caches the catalog lookup across runs of one item type. Example: items of
                    // types A, A, B need two lookups.
                    Type lastType = null;
                    DataType lastDataType = null;
                    for (int i = 0, count = sc1.Count; i < count; ++i)
                    {
                        object obj = ((IList)sc1)[i];

                        if (obj == null)
                        {
                            ((IList)tc1).Add(null);
                            continue;
                        }

                        DataObject doObj = obj as DataObject;
                        if (doObj != null)
                        {
                            bool isNew;
                            // Uses the same identity map as properties, so an item that is also
                            // referenced elsewhere resolves to one clone.
                            DataObject result = New(doObj, property, out isNew);
                            ((IList) tc1).Add(result);
                            if(isNew)
                                CopyTo(property, doObj, result);
                            continue;
                        }
                        else
                        {
                            Type nextType = obj.GetType();
                            // CLR primitives are values and are added directly.
                            if (nextType.IsPrimitive)
                            {
                                ((IList)tc1).Add(obj);
                            }
                            else
                            {
                                if (lastType != nextType)
                                {
                                    lastType = nextType;
                                    lastDataType = DataTypeCatalog.GetDataType(lastType);
                                }

                                if (lastDataType.Serializer != null)
                                {
                                    // The copy is made by a string round trip through the type's
                                    // serializer. Without a serializer the same reference is
                                    // added.
                                    object clone = lastDataType.Serializer.ObjectFromString(lastDataType, lastDataType.Serializer.ObjectToString(lastDataType, obj));
                                    ((IList)tc1).Add(clone);
                                }
                                else
                                {
                                    ((IList) tc1).Add(obj);                                                                        
                                }
                            }
                        }
                    }
                }
            }

            _target = oldTarget;

            // allow for objects to perform custom copy logic
            // from the source
            //
            ICustomCloneable sourceOptions;
            // Runs last, after all properties and items are copied, so CopyFrom sees a filled
            // target.
            sourceOptions = target as ICustomCloneable;
            if (sourceOptions != null)
                sourceOptions.CopyFrom(source, _context);
        }

        #endregion // CopyTo

        #region IgnoreProperty

        /// <summary>
        /// The uuid property depends only on the context, even before IsCloneable is checked.
        /// Otherwise a property is skipped when it is not cloneable or its Option has the Ignore
        /// flag. Example: Deep|Ignore, which is 5, is ignored.
        /// </summary>
        protected virtual bool IgnoreProperty(DataProperty property, CloneRuleMetadata rules)
        {
            if (property == DataId.UuidExtensionProperty)
                return !_context.CloneId;

            return !property.IsCloneable || rules.Option.HasFlag(CloneOption.Ignore);
        }
        #endregion // IgnoreProperty

        #region ShallowCopy

        /// <summary>
        /// Compares Option by equality, not by flag. Example: Deep|Shallow, which is 3, is not
        /// shallow and is deep-copied.
        /// </summary>
        protected virtual bool ShallowCopy(DataProperty property, CloneRuleMetadata rules)
        {
            return property.Type.IsImmutable || rules.Option == CloneOption.Shallow;
        }
        #endregion // ShallowCopy

        #region CreateInstance

        /// <summary>
        /// The default always reports isNew as true. Overrides can supply the instance and report
        /// whether it still needs copying.
        /// </summary>
        protected virtual T CreateInstance<T>(T source, DataProperty property, out bool isNew) where T : DataObject
        {
            isNew = true;
            DataType dataType = source.GetDataType();           
            T result = dataType.CreateInstance() as T;           
            return result;
        }
        #endregion // CreateInstance

        #region NewCollection

        /// <summary>
        /// On the first visit the target's current value for the property is taken as the clone and
        /// mapped, so its items are copied into it.
        /// </summary>
        protected virtual DataObject NewCollection(IDataCollection source, DataProperty property, DataObject currentTarget, out bool isNew)
        {
            object clone;
            if (!TryGetClone(source, out clone))
            {
                clone = property.GetValue(currentTarget);
                Map(source, clone);
                isNew = true;
            }
            else
                isNew = false;

            return (DataObject)clone;
        }

        #endregion // NewCollection

        #region New
        /// <summary>
        /// The clone is mapped before its content is copied, which ends cycles. Mapping happens
        /// whatever isNew CreateInstance reports.
        /// </summary>
        protected virtual T New<T>(T source, DataProperty property, out bool isNew) where T : DataObject
        {
            //Check if the source has already been cloned
            object clone;
            if (TryGetClone(source, out clone))
            {
                isNew = false;
                return (T)clone;
            }

            // Create a new instance.
            // =====================
            T result = CreateInstance(source, property, out isNew);

            Map(source, result);

            return result;
        }
        #endregion // New

        #region Map
        /// <summary>
        /// Dictionary.Add throws ArgumentException for a key already present, so callers check
        /// TryGetClone first. The reverse map throws the same way for a clone mapped twice.
        /// </summary>
        protected virtual void Map(object source, object clone)
        {
            _identityMap.Add(source, clone);
            if (null != _cloneToSource)
                _cloneToSource.Add(clone, source);
        }
        #endregion // Map

        #region ClearMap

        /// <summary>
        /// Clears the reverse map too when it exists.
        /// </summary>
        protected virtual void ClearMap()
        {
            _identityMap.Clear();
            if (null != _cloneToSource)
                _cloneToSource.Clear();
        }

        #endregion // ClearMap
        #endregion //Protected Methods

        #region Private Methods

        /// <summary>
        /// Shared path for values that are stored as they are after the ignore check.
        /// SetValueEvenReadOnly lets clones fill read-only properties.
        /// </summary>
        private void WritePrimitive(DataProperty property, object value)
        {
            CloneRuleMetadata rules = property.GetMetadata<CloneRuleMetadata>() ?? _DefaultRules;
            if (!IgnoreProperty(property, rules))
                property.SetValueEvenReadOnly(_target, value);
        }

        #endregion // Private Methods
    }
}
