using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Models.Data.Bindings
{
    /// <summary>
    /// This class contains methods for managment of data converter.
    /// </summary>
    public static class DataConverterCatalog
    {
        /// <summary>
        /// Maps a (from, to) type pair to its registration. Every access goes through a lock on
        /// this dictionary, because the catalog is shared by all callers.
        /// </summary>
        private static readonly Dictionary<ConverterKey, ConverterEntry> _Converters = new Dictionary<ConverterKey, ConverterEntry>();
        /// <summary>
        /// Caches the item converter for each pair of list types, including a null result, so
        /// GetItemType reflection runs once per pair.
        /// </summary>
        private static readonly Dictionary<ConverterKey, IDataConverter> _ItemConverters = new Dictionary<ConverterKey, IDataConverter>();
        /// <summary>
        /// Holds one shared instance per converter type, so a converter type registered for several
        /// pairs is created only once.
        /// </summary>
        private static readonly Dictionary<Type, IDataConverter> _ConverterInstances = new Dictionary<Type, IDataConverter>();
        /// <summary>
        /// Caches wrappers by converter instance and generic pair, so repeated GetConcreteConverter
        /// calls return the same wrapper object.
        /// </summary>
        private static readonly Dictionary<ConcreateConverterKey, object> _ConcreateConverters = new Dictionary<ConcreateConverterKey, object>();

        /// <summary>
        /// Dictionary key for a pair of types. Order matters, so (A, B) and (B, A) are different
        /// keys.
        /// </summary>
        private struct ConverterKey
        {
            private readonly Type _from;
            private readonly Type _to;

            public ConverterKey(Type from, Type to)
            {
                _from = from;
                _to = to;
            }

            public static bool operator ==(ConverterKey value1, ConverterKey value2)
            {
                return value1._from == value2._from && value1._to == value2._to;
            }

            public static bool operator !=(ConverterKey value1, ConverterKey value2)
            {
                return !(value1 == value2);
            }

            /// <summary>
            /// Check if it is Equals to another object.
            /// </summary>
            /// <param name="obj">the object to be checked.</param>
            /// <returns>true if this is Equals to another object; otherwise false.</returns>
            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }
                return (obj is ConverterKey) && ((ConverterKey)obj) == this;
            }

            /// <summary>
            /// Get the hash code for this object.
            /// </summary>
            /// <returns>the hash code for this object.</returns>
            public override int GetHashCode()
            {
                // Adding the two hashes makes (A, B) and (B, A) hash alike. Equality still tells
                // them apart, so only bucket spread suffers. Both types must be non-null or this
                // throws.
                return _from.GetHashCode() + _to.GetHashCode();
            }
        }

        /// <summary>
        /// Key for a wrapper: the converter is compared by reference and the types by identity.
        /// </summary>
        private struct ConcreateConverterKey
        {
            private readonly IDataConverter _converter;
            private readonly Type _from;
            private readonly Type _to;

            public ConcreateConverterKey(IDataConverter converter, Type from, Type to)
            {
                _converter = converter;
                _from = from;
                _to = to;
            }

            public static bool operator ==(ConcreateConverterKey value1, ConcreateConverterKey value2)
            {
                return value1._converter == value2._converter 
                    && value1._from == value2._from 
                    && value1._to == value2._to;
            }

            public static bool operator !=(ConcreateConverterKey value1, ConcreateConverterKey value2)
            {
                return !(value1 == value2);
            }

            /// <summary>
            /// Check if it is Equals to another object.
            /// </summary>
            /// <param name="obj">the object to be checked.</param>
            /// <returns>true if this is Equals to another object; otherwise false.</returns>
            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }
                return (obj is ConcreateConverterKey) && ((ConcreateConverterKey)obj) == this;
            }

            /// <summary>
            /// Get the hash code for this object.
            /// </summary>
            /// <returns>the hash code for this object.</returns>
            public override int GetHashCode()
            {
                // _converter must not be null here, otherwise GetHashCode throws
                // NullReferenceException.
                return _converter.GetHashCode()
                    + _from.GetHashCode() 
                    + _to.GetHashCode();
            }
        }

        /// <summary>
        /// Exactly one of the three constructor arguments is set. GetInstance resolves it lazily on
        /// first use and then keeps the result.
        /// </summary>
        private class ConverterEntry
        {
            private readonly Func<IDataConverter> _singletonFactory;
            private readonly Type _type;

            private IDataConverter _instance;

            public ConverterEntry(Type type)
            {
                _type = type;
            }
            
            public ConverterEntry(IDataConverter instance)
            {
                _instance = instance;
            }

            public ConverterEntry(Func<IDataConverter> singletonFactory)
            {
                _singletonFactory = singletonFactory;
            }

            /// <summary>
            /// The instance is created outside any entry lock, so two threads can both run the
            /// factory the first time. After that, the stored instance is always reused.
            /// </summary>
            public IDataConverter GetInstance()
            {
                if (_instance == null)
                {
                    if (_singletonFactory != null)
                    {
                        _instance = _singletonFactory();
                    }
                    else
                    {
                        // A type registration goes through the shared instance cache, so every
                        // entry of the same converter type shares one object.
                        _instance = GetConverterInstance(_type);
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Adapts an untyped IDataConverter to the typed base class by casting results. A
        /// mismatched result throws InvalidCastException at conversion time, not when the wrapper
        /// is built.
        /// </summary>
        private class ConverterWrapper<TFrom, TTo> : DataConverter<TFrom, TTo>
        {
            private readonly IDataConverter _converter;

            public ConverterWrapper(IDataConverter converter)
            {
                _converter = converter;
            }

            public override TTo Convert(TFrom value, IConvertContext context)
            {
                return (TTo)_converter.Convert(value, context);
            }

            public override TFrom ConvertBack(TTo value, IConvertContext context)
            {
                return (TFrom)_converter.ConvertBack(value, context);
            }

            public override void NotifyConvertBindingApplied(object value, object result, IConvertContext context)
            {
                _converter.NotifyConvertBindingApplied(value, result, context);
            }

            public override void NotifyConvertBackBindingApplied(object value, object result, IConvertContext context)
            {
                _converter.NotifyConvertBackBindingApplied(value, result, context);
            }
        }

        /// <summary>
        /// Clear the registered converters.
        /// </summary>
        public static void Clear()
        {
            // Only the pair registrations are cleared. Cached instances, item converters and
            // wrappers survive, so a later re-registration does not change an item converter that
            // was already resolved.
            lock (_Converters)
            {
                _Converters.Clear();
            }
        }

        /// <summary>
        /// Registers a converter.
        /// </summary>
        /// <param name="singletonFactory">Function which creates the converter.</param>
        public static void Register<TFrom, TTo>(Func<DataConverter<TFrom, TTo>> singletonFactory)
        {
            lock (_Converters)
            {
                // Dictionary.Add throws ArgumentException if the pair is already registered.
                // Re-registering a pair requires Clear first.
                _Converters.Add(new ConverterKey(typeof(TFrom), typeof(TTo)), new ConverterEntry(singletonFactory));
            }
        }

        /// <summary>
        /// Registers a converter.
        /// </summary>
        /// <param name="converter">Converter to register for the specified from and to types.</param>
        public static void Register<TFrom, TTo>(DataConverter<TFrom, TTo> converter)
        {
            lock (_Converters)
            {
                _Converters.Add(new ConverterKey(typeof(TFrom), typeof(TTo)), new ConverterEntry(converter));
            }
        }

        /// <summary>
        /// Registers a converter from the specified from and to types.
        /// </summary>
        /// <param name="converter">Converter to register for the specified from and to types.</param>
        public static void Register<TFrom, TTo>(Type converter)
        {
            // IsSubclassOf is false for the type DataConverter<TFrom, TTo> itself and for
            // unrelated types, so only a proper derived class is accepted.
            if (!converter.IsSubclassOf(typeof(DataConverter<TFrom, TTo>)))
            {
                // Name is "DataConverter`2". The arity suffix is cut off and real type names are
                // added, for example "DataConverter<Int32, String>" for int to string.
                var typeName = typeof(DataConverter<,>).Name;
                var index = typeName.IndexOf('`');
                if (index != -1)
                {
                    typeName = typeName.Substring(0, index) + "<" + typeof(TFrom).Name + ", " + typeof(TTo).Name + ">";
                }
                throw new ArgumentException((SR.ConverterMustBeAnInstanceOfDataConverter(converter.Name, typeName)));
            }
            lock (_Converters)
            {
                _Converters.Add(new ConverterKey(typeof(TFrom), typeof(TTo)), new ConverterEntry(converter));
            }
        }

        /// <summary>
        /// Gets the converter associated with given from and to type.
        /// </summary>
        /// <typeparam name="TFrom">The source type.</typeparam>
        /// <typeparam name="TTo">The destination type.</typeparam>
        /// <returns>The converter associated with given from and to type.</returns>
        public static DataConverter<TFrom, TTo> GetConverter<TFrom, TTo>()
        {
            // A null result, meaning identity, casts cleanly to null, so callers must handle null
            // as "no conversion needed".
            return (DataConverter<TFrom, TTo>)GetConverter(typeof(TFrom), typeof(TTo));
        }

        /// <summary>
        /// Gets the converter associated with given from and to type.
        /// </summary>
        /// <param name="fromType">The source type.</param>
        /// <param name="toType">The destination type.</param>
        /// <returns>The converter associated with given from and to type.</returns>
        public static IDataConverter GetConverter(Type fromType, Type toType)
        {
            // Both types are checked before the assignability test, which would fail on a null
            // type.
            DataContract.NotNull(fromType, "fromType");
            DataContract.NotNull(toType, "toType");

            // We can assume identity connverter if types are same, or destination type can be assigned from 
            // source type
            if (fromType == toType || toType.IsAssignableFrom(fromType))
            {
                // Null means identity. For example, string to object returns null because object
                // is assignable from string.
                return null;
            }

            lock (_Converters)
            {
                // Walks up the base classes of the source type, so a converter registered for a
                // base class also serves derived types. The nearest registration wins. Interfaces
                // of fromType are not searched.
                for (Type type = fromType; type != null; type = type.BaseType)
                {
                    ConverterEntry entry;
                    if (_Converters.TryGetValue(new ConverterKey(type, toType), out entry))
                    {
                        return entry.GetInstance();
                    }
                }
            }
            // Reached only when no class in fromType's chain has a registration for toType.
            throw new ArgumentException(SR.ThereIsNoConverterForTypes(fromType.Name, toType.Name));
        }

        /// <summary>
        /// Get the instance of the specified converter type.
        /// </summary>
        /// <param name="converterType">The converter type.</param>
        /// <returns>The instance of the converter.</returns>
        public static IDataConverter GetConverterInstance(Type converterType)
        {
            lock (_ConverterInstances)
            {
                IDataConverter converter;
                if (!_ConverterInstances.TryGetValue(converterType, out converter))
                {
                    // The converter type needs a public parameterless constructor, otherwise
                    // Activator throws and nothing is cached.
                    converter = (IDataConverter)Activator.CreateInstance(converterType);
                    _ConverterInstances.Add(converterType, converter);
                }

                return converter;
            }
        }

        /// <summary>
        /// Gets the converter associated with given converter interface.
        /// </summary>
        /// <typeparam name="TFrom">The source type.</typeparam>
        /// <typeparam name="TTo">The destination type.</typeparam>
        /// <param name="converter">The converter.</param>
        /// <returns>The converter associated with given from and to type.</returns>
        public static DataConverter<TFrom, TTo> GetConcreteConverter<TFrom, TTo>(IDataConverter converter)
        {
            // A converter that is already typed is returned as is, with no wrapper and no cache
            // entry.
            DataConverter<TFrom, TTo> result = converter as DataConverter<TFrom, TTo>;

            if (result != null)
            {
                return result;
            }

            lock (_ConcreateConverters)
            {              
                ConcreateConverterKey key = new ConcreateConverterKey(converter, typeof(TFrom), typeof(TTo));
                object c;
                if (!_ConcreateConverters.TryGetValue(key, out c))
                {
                    c = new ConverterWrapper<TFrom, TTo>(converter);
                    _ConcreateConverters.Add(key, c);
                }

                // An existing key always maps to a ConverterWrapper of these same generic
                // arguments, so this cast never returns null for a cached entry.
                return c as DataConverter<TFrom, TTo>;
            }
        }

        /// <summary>
        /// Chooses a per-item converter for copying one list into another, based on the concrete
        /// runtime types rather than the declared ones.
        /// </summary>
        internal static IDataConverter GetItemConverter(IEnumerable from, IList to)
        {
            Type fromType = from.GetType();
            Type toType = to.GetType();

            // If the from and to are the same list type, then there is no need for a converter
            if (fromType == toType)
            {
                return null;
            }

            lock (_ItemConverters)
            {
                IDataConverter converter;
                ConverterKey key = new ConverterKey(fromType, toType);
                if (_ItemConverters.TryGetValue(key, out converter))
                {
                    return converter;
                }

                // If either side does not implement IList<T>, null is cached and returned, the
                // same as identity, so items are passed through unconverted.
                Type fromItemType = GetItemType(fromType);
                if (fromItemType == null)
                {
                    converter = null;
                }
                else
                {
                    Type toItemType = GetItemType(toType);
                    if (toItemType == null)
                    {
                        converter = null;
                    }
                    else
                    {
                        // Throws ArgumentException when no item converter exists. Nothing is
                        // cached in that case, so the lookup runs again on the next call.
                        converter = GetConverter(fromItemType, toItemType);
                    }
                }
                _ItemConverters.Add(key, converter);
                return converter;
            }
        }

        private static Type GetItemType(Type listType)
        {
            // The first IList<> found among the interfaces wins. A type that implements several
            // IList<T> versions gets whichever one GetInterfaces returns first.
            foreach (Type interfaceType in listType.GetInterfaces())
            {
                if (interfaceType.IsGenericType && interfaceType.GetGenericTypeDefinition() == typeof(IList<>))
                {
                    Type[] arguments = interfaceType.GetGenericArguments();
                    if (arguments.Length == 1)
                    {
                        return arguments[0];
                    }
                }
            }
            return null;
        }
    }
}
