/*
 * Keeps a process-wide catalog of data converters keyed by source and target type, and hands them
 * out for bindings and collections. Register stores one provider per exact (from, to) pair: a
 * lambda wrapper, a ready instance, a lazy factory or a converter type. GetConverter finds a
 * provider by walking the source type's base chain and asks it for its instance. GetItemConverter
 * uses the IList<T> element types of two collections to pick an item converter through
 * GetConverter, and caches that choice. GetConcreteConverter adapts any IDataConverter to a typed
 * DataConverter<TFrom, TTo> and caches the adapter. Each table has its own lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Infragistics.Models.Data.Bindings
{
	public static class DataConverterCatalog
	{
		/// <summary>
		/// Registration table, looked up by exact (from, to) pair. Because Dictionary.Add throws
		/// ArgumentException on a duplicate key, registering the same pair twice through any
		/// Register overload throws.
		/// </summary>
		private static readonly Dictionary<ConverterKey, IConverterProvider> _Converters = new Dictionary<ConverterKey, IConverterProvider>();
		/// <summary>
		/// Item converter chosen for each pair of runtime collection types. A null entry is kept
		/// too, so a pair needing no converter is resolved only once.
		/// </summary>
		private static readonly Dictionary<ConverterKey, IDataConverter> _ItemConverters = new Dictionary<ConverterKey, IDataConverter>();
		/// <summary>
		/// One shared instance per converter type, built by GetConverterInstance.
		/// </summary>
		private static readonly Dictionary<Type, IDataConverter> _ConverterInstances = new Dictionary<Type, IDataConverter>();
		/// <summary>
		/// Typed wrappers made by GetConcreteConverter, one per converter object and type pair.
		/// </summary>
		private static readonly Dictionary<ConcreateConverterKey, object> _ConcreateConverters = new Dictionary<ConcreateConverterKey, object>();

		/// <summary>
		/// Only the registration table is emptied. The item, instance and wrapper caches keep their
		/// entries.
		/// </summary>
		public static void Clear()
		{
			lock (_Converters)
			{
				_Converters.Clear();
			}
		}

		/// <summary>
		/// The factory runs on the first lookup of this pair, and its result is reused after that.
		/// </summary>
		public static void Register<TFrom, TTo>(Func<DataConverter<TFrom, TTo>> singletonFactory)
		{
			lock (_Converters)
			{
				_Converters.Add(new ConverterKey(typeof(TFrom), typeof(TTo)), new ConverterEntry(singletonFactory));
			}
		}

		public static void Register<TFrom, TTo>(Func<TFrom, TTo> converter)
		{
			lock (_Converters)
			{
				_Converters.Add(new ConverterKey(typeof(TFrom), typeof(TTo)), new ConverterAction<TFrom, TTo>(converter));
			}
		}

		public static void Register<TFrom, TTo>(Func<TFrom, TTo> converter, Func<TTo, TFrom> backConverter)
		{
			lock (_Converters)
			{
				_Converters.Add(new ConverterKey(typeof(TFrom), typeof(TTo)), new ConverterTwoWayAction<TFrom, TTo>(converter,backConverter));
			}
		}
		/// <summary>
		/// The given instance is stored directly and returned on every lookup.
		/// </summary>
		public static void Register<TFrom, TTo>(DataConverter<TFrom, TTo> converter)
		{
			lock (_Converters)
			{
				_Converters.Add(new ConverterKey(typeof(TFrom), typeof(TTo)), new ConverterEntry(converter));
			}
		}

		/// <summary>
		/// The converter type is checked here. Its instance is created on first lookup through
		/// GetConverterInstance, so it is shared with any other pair registered with the same type.
		/// </summary>
		public static void Register<TFrom, TTo>(Type converter)
		{
			if (!converter.IsSubclassOf(typeof(DataConverter<TFrom, TTo>)))
			{
                string name = typeof(DataConverter<,>).Name;
                // Removes the generic arity suffix of the type name, so "DataConverter`2" with int
                // and string becomes "DataConverter<Int32, String>" in the message.
                int i = name.IndexOf('`');
                if (i != -1)
                {
                    name = name.Substring(0, i) + String.Format("<{0}, {1}>", typeof(TFrom).Name, typeof(TTo).Name);
                }
				throw new ArgumentException(SR.ConverterMustBeAnInstanceOfDataConverter(converter.Name, name));
			}
			lock (_Converters)
			{
				_Converters.Add(new ConverterKey(typeof(TFrom), typeof(TTo)), new ConverterEntry(converter));
			}
		}

		/// <summary>
		/// Returns null when TFrom already is, or is assignable to, TTo, because GetConverter
		/// returns null in that case.
		/// </summary>
		public static DataConverter<TFrom, TTo> GetConverter<TFrom, TTo>()
		{
			return (DataConverter<TFrom, TTo>)GetConverter(typeof(TFrom), typeof(TTo));
		}

		/// <summary>
		/// Also returns false when the types are identical or assignable, since no converter is
		/// needed then.
		/// </summary>
		public static bool HasConverter(Type fromType, Type toType)
		{
			return GetConverter(fromType, toType, false) != null;
		}

		public static IDataConverter GetConverter(Type fromType, Type toType, bool throwIfNotFound = true)
		{
			DataContract.NotNull(fromType, "fromType");
			DataContract.NotNull(toType, "toType");

			// No conversion is needed, so the result is null rather than an error.
			if (fromType == toType || toType.IsAssignableFrom(fromType))
				return null;

			IConverterProvider converterProvider;
			lock (_Converters)
			{
				// Tries fromType first, then each base class in turn. A converter registered for
				// Base to string therefore serves Derived to string. Interfaces are not searched.
				for (Type type = fromType; type != null; type = type.BaseType)
				{
					// GetInstance runs inside the lock, so the lazy creation in ConverterEntry is
					// serialized with other lookups.
					if (_Converters.TryGetValue(new ConverterKey(type, toType), out converterProvider))
						return converterProvider.GetInstance();
				}
			}

			if (throwIfNotFound)
				throw new ArgumentException(SR.ThereIsNoConverterForTypes(fromType.Name, toType.Name));

			return null;
		}

		/// <summary>
		/// Activator.CreateInstance needs a public parameterless constructor. If it throws, nothing
		/// is cached.
		/// </summary>
		public static IDataConverter GetConverterInstance(Type converterType)
		{
			lock (_ConverterInstances)
			{
				IDataConverter instance;
				if (!_ConverterInstances.TryGetValue(converterType, out instance))
				{
					instance = (IDataConverter)Activator.CreateInstance(converterType);
					_ConverterInstances.Add(converterType, instance);
				}
				return instance;
			}
		}

		/// <summary>
		/// A converter that is already typed for these arguments is returned as is. Otherwise a
		/// ConverterWrapper is made once for each converter object and TFrom/TTo pair, and then
		/// reused.
		/// </summary>
		public static DataConverter<TFrom, TTo> GetConcreteConverter<TFrom, TTo>(IDataConverter converter)
		{
			DataConverter<TFrom, TTo> tconverter = converter as DataConverter<TFrom, TTo>;
			if (tconverter != null)
				return tconverter;


			lock (_ConcreateConverters)
			{
				object value;
				// The key compares the converter by reference, so two equal-looking converter
				// objects get separate wrappers.
				ConcreateConverterKey key = new ConcreateConverterKey(converter, typeof(TFrom), typeof(TTo));
				if (!_ConcreateConverters.TryGetValue(key, out value))
				{
					value = new ConverterWrapper<TFrom, TTo>(converter);
					_ConcreateConverters.Add(key, value);
				}
				return value as DataConverter<TFrom, TTo>;
			}
		}

		internal static IDataConverter GetItemConverter(System.Collections.IEnumerable from, System.Collections.IList to)
		{
			// Uses the runtime collection types, not the static parameter types. Identical types
			// need no item converter.
			var fromType = from.GetType();
			var toType = to.GetType();
			
			if (fromType == toType)
				return null;

			lock (_ItemConverters)
			{
				IDataConverter retval;
				var key = new ConverterKey(fromType, toType);
				if (_ItemConverters.TryGetValue(key, out retval))
					return retval;

				// Null is cached when either collection has no IList<T> interface, or when the
				// element types need no conversion.
				var itemType1 = GetItemType(fromType);
				if (itemType1 == null)
					retval = null;
				else
				{
					var itemType2 = GetItemType(toType);
					if (itemType2 == null)
						retval = null;
					else
						retval = GetConverter(itemType1, itemType2, true);
				}

				_ItemConverters.Add(key, retval);
				return retval;
			}
		}

		/// <summary>
		/// Returns T of the first IList&lt;T&gt; the type implements, for example int for
		/// List&lt;int&gt; or int[]. Returns null when the type implements no IList&lt;T&gt;.
		/// </summary>
		private static Type GetItemType(Type listType)
		{
			foreach (var itType in listType.GetInterfaces())
			{
				if (itType.IsGenericType)
				{
					if (itType.GetGenericTypeDefinition() == typeof(IList<>))
					{
						var args = itType.GetGenericArguments();
						if (args.Length == 1)
							return args[0];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Equality and hash use both types, so int to string and string to int are different keys.
		/// </summary>
		private struct ConverterKey
		{
			private Type _from;
			private Type _to;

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
			public override bool Equals(object obj)
			{
				if (obj == null)
					return false;
				return obj is ConverterKey && (ConverterKey)obj == this;
			}
			public override int GetHashCode()
			{
				// Swapping from and to gives the same hash, but Equals still separates the two
				// keys.
				return _from.GetHashCode() + _to.GetHashCode();
			}

            public override string ToString()
            {
                return string.Format("From {0} to {1}", _from.Name, _to.Name);
            }
		}

        private struct ConcreateConverterKey
        {
            private IDataConverter _converter;
            private Type _from;
            private Type _to;

            public ConcreateConverterKey(IDataConverter converter, Type from, Type to)
            {
                _converter = converter;
                _from = from;
                _to = to;
            }

            public static bool operator ==(ConcreateConverterKey value1, ConcreateConverterKey value2)
            {
                return value1._converter == value2._converter && value1._from == value2._from && value1._to == value2._to;
            }
            public static bool operator !=(ConcreateConverterKey value1, ConcreateConverterKey value2)
            {
                return !(value1 == value2);
            }
            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                return obj is ConcreateConverterKey && (ConcreateConverterKey)obj == this;
            }
            public override int GetHashCode()
            {
				return _converter.GetHashCode() + _from.GetHashCode() + _to.GetHashCode();
            }

            public override string ToString()
            {
                return string.Format("Converter '{0}' From {1} to {2}", _converter, _from.Name, _to.Name);
            }
        }

		/// <summary>
		/// Provider for three registration forms: a ready instance, a factory, or a converter type.
		/// It builds the instance on first request.
		/// </summary>
		private class ConverterEntry : IConverterProvider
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
			/// The factory is used if set, otherwise the shared instance for _type. Either result
			/// is kept, so later calls skip creation.
			/// </summary>
			public IDataConverter GetInstance()
			{
				if (_instance == null)
				{
					if (_singletonFactory != null)
						_instance = _singletonFactory();
					else
						_instance = GetConverterInstance(_type);
				}
				return _instance;
			}
		}

		/// <summary>
		/// Adapts an untyped IDataConverter to DataConverter&lt;TFrom, TTo&gt; by passing each call
		/// through.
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
				// The cast throws InvalidCastException if the inner converter returns something
				// that is not a TTo.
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
		/// One-way converter that acts as its own provider. Converting back throws
		/// NotSupportedException, and the notification methods do nothing.
		/// </summary>
		private class ConverterAction<TFrom, TTo> : DataConverter<TFrom, TTo>, IConverterProvider
		{
			private readonly Func<TFrom, TTo> _converter;

			public ConverterAction(Func<TFrom, TTo> converter)
			{
				_converter = converter;
			}

			public override TTo Convert(TFrom value, IConvertContext context)
			{
				return _converter(value);
			}
			public override TFrom ConvertBack(TTo value, IConvertContext context)
			{
				throw new NotSupportedException();
			}
			public override void NotifyConvertBindingApplied(object value, object result, IConvertContext context)
			{
			}
			public override void NotifyConvertBackBindingApplied(object value, object result, IConvertContext context)
			{
			}

			IDataConverter IConverterProvider.GetInstance()
			{
				return this;
			}
		}

		/// <summary>
		/// Two-way lambda converter that also acts as its own provider. Convert and ConvertBack
		/// call the given delegates.
		/// </summary>
		private class ConverterTwoWayAction<TFrom, TTo> : DataConverter<TFrom, TTo>, IConverterProvider
		{
			private readonly Func<TFrom, TTo> _converter;
			private readonly Func<TTo, TFrom> _backConverter;

			public ConverterTwoWayAction(Func<TFrom, TTo> converter, Func<TTo, TFrom> backConverter)
			{
				_converter = converter;
				_backConverter = backConverter;
			}

			public override TTo Convert(TFrom value, IConvertContext context)
			{
				return _converter(value);
			}
			public override TFrom ConvertBack(TTo value, IConvertContext context)
			{
				return _backConverter(value);
			}
			public override void NotifyConvertBindingApplied(object value, object result, IConvertContext context)
			{
			}
			public override void NotifyConvertBackBindingApplied(object value, object result, IConvertContext context)
			{
			}

			IDataConverter IConverterProvider.GetInstance()
			{
				return this;
			}
		}

		private interface IConverterProvider
		{
			IDataConverter GetInstance();
		}
	}
}
