/*
 * Resolves CLR types, assembly names, assembly-qualified strings and XML namespace names to shared
 * DataType instances, caching each answer in its own dictionary. Every string-based lookup ends up
 * in the assembly/namespace/name lookup, which finds the CLR Type and passes it to the Type
 * lookup; that one reads a public static DataType field chosen by GetDataTypeInstanceFieldName.
 * XML namespaces map to ordered lists of assembly/namespace pairs gathered from XmlnsDefinition
 * and DataXmlnsDefinition attributes, or to a registered loader chosen by the prefix before a
 * colon. Each cache is guarded by locking its own dictionary, and the single-entry "last" fields
 * share those locks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Markup;
using System.Reflection;
using System.Linq;

namespace Infragistics.Models.Data
{
	/// <summary>
	/// Catalog of all known data types.
	/// </summary>
	public static class DataTypeCatalog
	{
		#region Member Variables

		/// <summary>
		/// Suffix for a paired assembly name; lookups and built-in registration treat "Foo" and
		/// "Foo.SL" as interchangeable.
		/// </summary>
		private const string SilverlightAssemblySuffix = ".SL";

		/// <summary>
		/// Simple assembly name to Assembly; filled by RegisterAssembly and by GetAssembly. Its
		/// lock also guards _LastAssemblyName and _LastAssembly.
		/// </summary>
		private static readonly Dictionary<string, Assembly>							_AssemblyCache;
		private static readonly Dictionary<Assembly, string>							_AssemblyNameCache;
		private static readonly Dictionary<Type, DataType>								_DataTypesByType;
		private static readonly Dictionary<string, DataType>							_DataTypesByAssemblyQualifiedName;
		/// <summary>
		/// Keyed by assembly name, namespace, type name and type arguments; built-ins are entered
		/// here under both forms of their assembly name.
		/// </summary>
		private static readonly Dictionary<TypeKey, DataType>							_DataTypesByKey;
		/// <summary>
		/// Answers for XML namespace lookups; only successful results are stored, so misses are
		/// searched again on the next call.
		/// </summary>
		private static readonly Dictionary<XmlNamespaceTypeKeyWithArgs, DataType>		_DataTypesByXmlNamespaceKey;
		private static readonly Dictionary<XmlNamespaceTypeKey, Type>					_TypesByXmlNamespaceKey;
		/// <summary>
		/// XML namespace to its ordered candidate entries; also guards _LastXmlNamespace and
		/// _LastXmlNamespaceContent.
		/// </summary>
		private static readonly Dictionary<string, AssemblyNamespaceEntry[]>			_XmlNamespaceContentCache;
		/// <summary>
		/// Reverse map from an assembly/namespace pair to the first XML namespace recorded for it.
		/// </summary>
		private static readonly Dictionary<AssemblyNamespaceKey, string>				_XmlNamespaceByAssemblyNamespace;
		/// <summary>
		/// Loader per prefix, the text before the first ':' of an XML namespace; guards
		/// _LastLoaderPrefix and _LastLoader.
		/// </summary>
		private static readonly Dictionary<string, IDataTypeLoader>						_Loaders;
		private static readonly MethodInfo												_GetNullableInstanceMethod;

		/// <summary>
		/// Single-entry caches that answer a repeat of the previous query without a dictionary
		/// lookup; each pair is read and written only under the lock of its matching dictionary.
		/// </summary>
		private static string						_LastLoaderPrefix;
		private static IDataTypeLoader				_LastLoader;
		private static string						_LastXmlNamespace;
		private static AssemblyNamespaceEntry[]		_LastXmlNamespaceContent;
		private static string						_LastAssemblyName;
		private static Assembly						_LastAssembly;

		/// <summary>
		/// Set once every loaded assembly has been scanned for XML namespace attributes; after
		/// that, UpdateXmlNamespaceContentCache returns false and does nothing.
		/// </summary>
		private static bool _XmlNamespacesLoaded;

		#endregion // Member Variables

		#region Constructor

		/// <summary>
		/// All dictionaries and the nullable method handle must exist before RegisterBuiltInTypes
		/// runs, because Register writes into them. A duplicate key among the built-ins makes Add
		/// throw, which fails type initialization of the whole catalog.
		/// </summary>
		static DataTypeCatalog()
		{
			_AssemblyCache						= new Dictionary<string, Assembly>();
			_AssemblyNameCache					= new Dictionary<Assembly, string>();
			_DataTypesByType					= new Dictionary<Type, DataType>();
			_DataTypesByAssemblyQualifiedName	= new Dictionary<string, DataType>();
			_DataTypesByKey						= new Dictionary<TypeKey, DataType>();
			_DataTypesByXmlNamespaceKey			= new Dictionary<XmlNamespaceTypeKeyWithArgs, DataType>();
			_TypesByXmlNamespaceKey				= new Dictionary<XmlNamespaceTypeKey, Type>();
			_XmlNamespaceContentCache			= new Dictionary<string, AssemblyNamespaceEntry[]>();
			_XmlNamespaceByAssemblyNamespace	= new Dictionary<AssemblyNamespaceKey, string>();
			_Loaders							= new Dictionary<string, IDataTypeLoader>();
			_GetNullableInstanceMethod			= typeof(DataNullableType).GetMethod("GetInstanceFor");

			RegisterBuiltInTypes();
		}

		#endregion // Constructor

		#region Static Methods

		/// <summary>
		/// Returns a snapshot array so callers can enumerate while other threads register
		/// assemblies.
		/// </summary>
		public static IEnumerable<Assembly> RegisteredAssemblies()
		{
			return _AssemblyCache.Values.ToArray();
		}

		public static void RegisterAssembly(Assembly assembly)
		{
			RegisterAssembly(assembly.GetName().Name, assembly);
		}

		/// <summary>
		/// Registering the same Assembly object under a name twice is a no-op; a different assembly
		/// under a taken name throws. A new assembly's XML namespace attributes are merged in right
		/// away, so assemblies loaded after the one-time full scan still become visible.
		/// </summary>
		public static void RegisterAssembly(string assemblyName, Assembly assembly)
		{
			lock (_AssemblyCache)
			{
				Assembly existingAssembly;

				if (_AssemblyCache.TryGetValue(assemblyName, out existingAssembly))
				{
					if (!ReferenceEquals(existingAssembly, assembly))
					{
						throw new InvalidOperationException(
							SR.CantRegisterAssemblyUnderNameTheAssemblyIsAlreadyRegisteredUnderThatName(assembly.FullName, assemblyName, existingAssembly.FullName));
					}
					return;
				}

				_AssemblyCache.Add(assemblyName, assembly);

				// Takes the two XML namespace locks in the same order as GetXmlNamespace and
				// UpdateXmlNamespaceContentCache.
				lock (_XmlNamespaceContentCache)
				lock (_XmlNamespaceByAssemblyNamespace)
				{
					LoadXmlNamespacesFromAssembly(assembly);
				}
			}
		}

		public static void ClearLoaders()
		{
			lock (_Loaders)
			{
				_Loaders.Clear();
			}
		}

		/// <summary>
		/// A prefix can be registered once; a second registration throws ArgumentException instead
		/// of replacing the loader.
		/// </summary>
		public static void RegisterLoader(string namespacePrefix, IDataTypeLoader loader)
		{
			lock (_Loaders)
			{
				if (_Loaders.ContainsKey(namespacePrefix))
					throw new ArgumentException(SR.DataTypeLoaderAlreadyRegistered(namespacePrefix));

				_Loaders.Add(namespacePrefix, loader);
			}
		}

		public static DataType GetDataType(string assemblyQualifiedName)
		{
			return GetDataType(assemblyQualifiedName, true);
		}

		/// <summary>
		/// Parses "Ns.Type, Asm" or "Ns.Type&lt;Arg1; Arg2&gt;, Asm" and caches the result by the
		/// exact input string. For example, "N.Pair&lt;N.A, X; N.B, X&gt;, Y" gives type name
		/// "N.Pair", two arguments each resolved recursively, and assembly "Y". That becomes
		/// namespace "N", name "Pair", which the keyed overload turns into "N.Pair`2".
		/// </summary>
		public static DataType GetDataType(string assemblyQualifiedName, bool throwExceptionIfNotFound)
		{
			DataContract.NotNull(assemblyQualifiedName, "assemblyQualifiedName");

			lock (_DataTypesByAssemblyQualifiedName)
			{
				DataType dataType;

				if (_DataTypesByAssemblyQualifiedName.TryGetValue(assemblyQualifiedName, out dataType))
				{
					return dataType;
				}

				string			typeFullName	= null;
				string			assemblyName;
				DataType[]		typeArguments	= DataType.EmptyTypes;
				int				index			= assemblyQualifiedName.IndexOf('<');

				if (index != -1)
				{
					typeFullName	= assemblyQualifiedName.Substring(0, index);
					// ReadTypeArguments moves index to just past the closing '>', where a comma
					// must follow before the assembly name.
					typeArguments	= ReadTypeArguments(assemblyQualifiedName, ref index, throwExceptionIfNotFound);

					if (index >= assemblyQualifiedName.Length - 1 || assemblyQualifiedName[index] != ',')
					{
						throw new ArgumentException(SR.MissingAssemblyNameInAssemblyQualifiedName(assemblyQualifiedName));
					}

					assemblyName = assemblyQualifiedName.Substring(index + 1).Trim();
				}
				else
				{
					index = assemblyQualifiedName.IndexOf(',');

					if (index == -1 || index == assemblyQualifiedName.Length - 1)
					{
						throw new ArgumentException(SR.MissingAssemblyNameInAssemblyQualifiedName(assemblyQualifiedName));
					}

					typeFullName = assemblyQualifiedName.Substring(0, index);
					assemblyName = assemblyQualifiedName.Substring(index + 1).Trim();
				}

				string @namespace;
				string name;

				// typeFullName is a prefix of the input string, so cutting the input at the last
				// dot of typeFullName gives the namespace part.
				index = typeFullName.LastIndexOf('.');

				if (index != -1)
				{
					@namespace	= assemblyQualifiedName.Substring(0, index);
					name		= typeFullName.Substring(index + 1);
				}
				else
				{
					@namespace	= string.Empty;
					name		= typeFullName;
				}

				dataType = GetDataType(assemblyName, @namespace, name, typeArguments, throwExceptionIfNotFound);

				// A null result (not found with throwing off) is not cached, so a later call can
				// succeed once the assembly is loaded.
				if (dataType != null)
				{
					_DataTypesByAssemblyQualifiedName.Add(assemblyQualifiedName, dataType);
				}

				return dataType;
			}
		}

		public static DataType GetDataType(string assemblyName, string namespaceName, string typeName, DataType[] typeArguments)
		{
			return GetDataType(assemblyName, namespaceName, typeName, typeArguments, true);
		}

		/// <summary>
		/// Appends the generic arity in CLR backtick form (two arguments give "`2") before asking
		/// the assembly for the type. The closed generic type is built from each argument's
		/// UnderlyingInstanceType, and the DataType comes from the Type lookup. Built-in types are
		/// found here directly because Register pre-fills this dictionary.
		/// </summary>
		public static DataType GetDataType(string assemblyName, string namespaceName, string typeName, DataType[] typeArguments, bool throwExceptionIfNotFound)
		{
			var dataTypeKey = new TypeKey(assemblyName, namespaceName, typeName, typeArguments);

			lock (_DataTypesByKey)
			{
				DataType dataType;

				if (_DataTypesByKey.TryGetValue(dataTypeKey, out dataType))
				{
					return dataType;
				}

				string typeFullName = string.IsNullOrEmpty(namespaceName)
					? typeName
					: namespaceName + "." + typeName;

				if (typeArguments != null && typeArguments.Length > 0)
				{
					typeFullName += "`" + typeArguments.Length;
				}

				Assembly assembly = GetAssembly(assemblyName, throwExceptionIfNotFound);

				if (assembly != null)
				{
					Type type = assembly.GetType(typeFullName, throwExceptionIfNotFound);

					if (type != null)
					{
						if (typeArguments != null && typeArguments.Length > 0)
						{
							type = MakeGenericType(type, typeArguments);
						}

						dataType = GetDataType(type, throwExceptionIfNotFound);

						if (dataType != null)
						{
							_DataTypesByKey.Add(dataTypeKey, dataType);

							return dataType;
						}
					}
				}
			}

			return null;
		}

		public static DataType GetDataType(string xmlNamespace, string typeName, bool throwExceptionIfNotFound)
		{
			return GetDataType(xmlNamespace, typeName, null, throwExceptionIfNotFound);
		}

		public static DataType GetDataType(string xmlNamespace, string typeName, DataType[] typeArguments)
		{
			return GetDataType(xmlNamespace, typeName, typeArguments, true);
		}

		/// <summary>
		/// Tries the namespace's entries in the order they were recorded and takes the first
		/// non-null result. A loader entry hands the whole query to the loader; an assembly entry
		/// uses the keyed lookup with throwing off, so one missing candidate does not stop the
		/// search.
		/// </summary>
		public static DataType GetDataType(string xmlNamespace, string typeName, DataType[] typeArguments, bool throwExceptionIfNotFound)
		{
			XmlNamespaceTypeKeyWithArgs dataTypeXmlNamespace = new XmlNamespaceTypeKeyWithArgs(xmlNamespace, typeName, typeArguments);

			lock (_DataTypesByXmlNamespaceKey)
			{
				DataType dataType;

				if (_DataTypesByXmlNamespaceKey.TryGetValue(dataTypeXmlNamespace, out dataType))
				{
					return dataType;
				}

				AssemblyNamespaceEntry[] content = GetXmlNamespaceContent(xmlNamespace);

				if (content == null)
				{
					if (throwExceptionIfNotFound)
						throw new ArgumentException(SR.XmlNamespaceNotDefined(xmlNamespace));

					return null;
				}

				for (int i = 0; i < content.Length; i++)
				{
					var entry = content[i];

					if (entry.Loader != null)
					{
						dataType = entry.Loader.Load(xmlNamespace, typeName, typeArguments);
					}
					else
					{
						dataType = GetDataType(entry.AssemblyName, entry.NamespaceName, typeName, typeArguments, false);
					}

					if (dataType != null)
					{
						break;
					}
				}

				if (dataType == null)
				{
					if (throwExceptionIfNotFound)
						throw new ArgumentException(
							SR.DataTypeNotFoundInXmlNamespace(
							DataType.GetFullNameWithTypeArguments(string.Empty, typeName, typeArguments), xmlNamespace));
				}
				else
				{
					_DataTypesByXmlNamespaceKey.Add(dataTypeXmlNamespace, dataType);
				}

				return dataType;
			}
		}

		public static DataType GetDataType(Type type)
		{
			return GetDataType(type, true);
		}

		/// <summary>
		/// Order matters: generic definitions are rejected before the cache, and interfaces map to
		/// the shared DataObject type without being cached. Everything else gets its DataType from
		/// a public static field whose owner and name GetDataTypeInstanceFieldName picks; nullable
		/// types get theirs directly from that helper.
		/// </summary>
		public static DataType GetDataType(Type type, bool throwExceptionIfNotFound)
		{
			DataContract.NotNull(type, "type");

			if (type.IsGenericTypeDefinition)
			{
				if (!throwExceptionIfNotFound)
				{
					return null;
				}

				throw new TypeLoadException("You cannot get a DataType from a generic type definition.");
			}

			lock (_DataTypesByType)
			{
				DataType dataType;

				if (_DataTypesByType.TryGetValue(type, out dataType))
				{
					return dataType;
				}

				if (type.IsInterface)
				{
					return DataObject.DataTypeInstance;
				}

				bool isStaticClass = type.IsAbstract &&
									 type.IsSealed;

				Type dataTypeType;
				string instanceField = GetDataTypeInstanceFieldName(isStaticClass, ref dataType, type, out dataTypeType);

				if (instanceField != null)
				{
					FieldInfo dataTypeInstanceField = dataTypeType.GetField(instanceField, BindingFlags.Public | BindingFlags.Static);

					if (dataTypeInstanceField == null)
					{
						// A static class without the field yields null even when throwing was
						// requested, so GetProxyDataType-style walks can pass over it.
						if (isStaticClass)
						{
							return null;
						}

						if (throwExceptionIfNotFound)
							throw new TypeLoadException(
								SR.DataTypeDoesntHaveDataTypeInstanceField(dataTypeType.FullName, instanceField));
					}
					else
					{
						// Reading a static field can run type initializers that call back into
						// this method on the same thread; the lock is reentrant, so such calls can
						// add an entry for this type first.
						dataType = (DataType)dataTypeInstanceField.GetValue(null);
					}
				}

				if (dataType != null)
				{
					DataType existingType;

					// Re-checking keeps the entry added during the field read and avoids a
					// duplicate-key exception from Add.
					if (_DataTypesByType.TryGetValue(type, out existingType))
					{
						dataType = existingType;
					}
					else
					{
						_DataTypesByType.Add(type, dataType);
					}
				}

				if (dataType == null)
				{
					if (throwExceptionIfNotFound)
						throw new TypeLoadException(SR.CouldntFindDataTypeForType(type.Name));
				}

				return dataType;
			}
		}

		/// <summary>
		/// Gets the DataType for proxies of values of the given type: the type's own DataType, or else
		/// the nearest base type's; null when there is none.
		/// </summary>
		public static DataType GetProxyDataType(Type type)
		{
			// Walks up the base chain with throwing off; for example, a subclass with no DataType
			// of its own resolves to its base class's DataType.
			for (; type != null; type = type.BaseType)
			{
				DataType dataType = GetDataType(type, false);

				if (dataType != null)
					return dataType;
			}

			return null;
		}

		public static Type GetType(string assemblyName, string namespaceName, string typeName, bool throwExceptionIfNotFound)
		{
			Assembly assembly = GetAssembly(assemblyName, throwExceptionIfNotFound);

			if (assembly == null)
				return null;

			string typeFullName = string.IsNullOrEmpty(namespaceName)
				? typeName
				: namespaceName + "." + typeName;

			return assembly.GetType(typeFullName, throwExceptionIfNotFound);
		}

		/// <summary>
		/// Resolves only the CLR Type, not a DataType, and caches successful answers by XML
		/// namespace and name.
		/// </summary>
		public static Type GetType(string xmlNamespace, string typeName, bool throwExceptionIfNotFound)
		{
			XmlNamespaceTypeKey dataTypeXmlNamespace = new XmlNamespaceTypeKey(xmlNamespace, typeName);

			lock (_TypesByXmlNamespaceKey)
			{
				Type type;

				if (_TypesByXmlNamespaceKey.TryGetValue(dataTypeXmlNamespace, out type))
				{
					return type;
				}

				AssemblyNamespaceEntry[] content = GetXmlNamespaceContent(xmlNamespace);

				if (content == null)
				{
					if (throwExceptionIfNotFound)
						throw new ArgumentException(SR.XmlNamespaceNotDefined(xmlNamespace));

					return null;
				}

				Assembly lastAssembly = null;
				string lastAssemblyName = null;

				for (int i = 0; i < content.Length; i++)
				{
					var entry = content[i];

					// Consecutive entries often share an assembly, so the previous assembly is
					// reused instead of calling GetAssembly again.
					if (lastAssemblyName != entry.AssemblyName)
					{
						lastAssembly = GetAssembly(entry.AssemblyName, false);

						lastAssemblyName = entry.AssemblyName;
					}

					if (lastAssembly != null)
					{
						string typeFullName = string.IsNullOrEmpty(entry.NamespaceName)
							? typeName
							: entry.NamespaceName + "." + typeName;

						type = lastAssembly.GetType(typeFullName, false);

						if (type != null)
						{
							break;
						}
					}
				}

				if (type == null)
				{
					if (throwExceptionIfNotFound)
						throw new ArgumentException(SR.TypeNotFoundInXmlNamespace(typeName, xmlNamespace));
				}
				else
				{
					_TypesByXmlNamespaceKey.Add(dataTypeXmlNamespace, type);
				}

				return type;
			}
		}

		public static Assembly GetAssembly(string assemblyName)
		{
			return GetAssembly(assemblyName, true);
		}

		/// <summary>
		/// Resolves a simple assembly name from the cache, then from the loaded assemblies, then by
		/// retrying with ".SL" appended. A found assembly is cached under the requested name, so
		/// "Foo" satisfied by "Foo.SL" is stored under both names (the inner call stores the
		/// suffixed one).
		/// </summary>
		public static Assembly GetAssembly(string assemblyName, bool throwExceptionIfNotFound)
		{
			DataContract.NotNull(assemblyName, "assemblyName");

			lock (_AssemblyCache)
			{
				// check our very simple 1st level cache for this assembly name
				// that should help in the common case where we're querying for 
				// multiple types from the same assembly
				if (_LastAssemblyName == assemblyName)
				{
					return _LastAssembly;
				}

				Assembly assembly;

				if (_AssemblyCache.TryGetValue(assemblyName, out assembly))
				{
					_LastAssemblyName = assemblyName;
					_LastAssembly = assembly;

					return assembly;
				}

				Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

				// Scans from the end of the array, so when several loaded assemblies share a
				// simple name, the one latest in the array wins.
				for (int i = assemblies.Length - 1; i >= 0; --i)
				{
					if (GetAssemblyName(assemblies[i]) == assemblyName)
					{
						assembly = assemblies[i];

						break;
					}
				}

				if (assembly == null)
				{
					// The suffix check stops the retry from recursing more than once.
					if (!assemblyName.EndsWith(SilverlightAssemblySuffix, StringComparison.Ordinal))
					{
						assembly = GetAssembly(assemblyName + SilverlightAssemblySuffix, false);
					}

					if (assembly == null)
					{
						if (throwExceptionIfNotFound)
							throw new ArgumentException(SR.AssemblyNotFound(assemblyName));

						return null;
					}
				}

				_AssemblyCache.Add(assemblyName, assembly);
				_LastAssemblyName = assemblyName;
				_LastAssembly = assembly;

				return assembly;
			}
		}

		/// <summary>
		/// A miss triggers the one-time full scan; after that scan has run, later misses return
		/// null without scanning again.
		/// </summary>
		public static string GetXmlNamespace(string assemblyName, string namespaceName)
		{
			lock (_XmlNamespaceContentCache)
			lock (_XmlNamespaceByAssemblyNamespace)
			{
				AssemblyNamespaceKey key = new AssemblyNamespaceKey(assemblyName, namespaceName);

				string xmlNamespace;

				if (_XmlNamespaceByAssemblyNamespace.TryGetValue(key, out xmlNamespace))
				{
					return xmlNamespace;
				}

				if (UpdateXmlNamespaceContentCache() && _XmlNamespaceByAssemblyNamespace.TryGetValue(key, out xmlNamespace))
				{
					return xmlNamespace;
				}

				return null;
			}
		}

		/// <summary>
		/// Keeps the text before the first comma of the full name, the simple name, and caches it
		/// per Assembly object.
		/// </summary>
		internal static string GetAssemblyName(Assembly assembly)
		{
			lock (_AssemblyNameCache)
			{
				string cachedName;

				if (_AssemblyNameCache.TryGetValue(assembly, out cachedName))
				{
					return cachedName;
				}

				string assemblyName = assembly.FullName;

				int index = assemblyName.IndexOf(',');

				if (index != -1)
				{
					assemblyName = assemblyName.Substring(0, index);
				}

				_AssemblyNameCache.Add(assembly, assemblyName);

				return assemblyName;
			}
		}

		/// <summary>
		/// Chooses the type that owns the static DataType field (set through dataTypeType) and
		/// returns the field name, or returns null after setting dataType directly for
		/// Nullable&lt;T&gt;. DataObject types use their own field, "Instance" for
		/// DataPrimitiveType subclasses; static classes use their own "DataTypeInstance"; arrays
		/// use DataArray&lt;T&gt;. Other types look for a companion
		/// "&lt;Namespace&gt;.&lt;Name&gt;DataType" in the same assembly, so Acme.Order maps to
		/// Acme.OrderDataType.Instance.
		/// </summary>
		private static string GetDataTypeInstanceFieldName(bool isStatic, ref DataType dataType, Type type, out Type dataTypeType)
		{
			Type dataObjectType = typeof(DataObject);

			dataTypeType = type;

			if (type.IsSubclassOf(dataObjectType) ||
				type == dataObjectType)
			{
				if (type.IsSubclassOf(typeof(DataPrimitiveType)))
				{
					return "Instance";
				}

				return "DataTypeInstance";
			}

			if (isStatic)
			{
				return "DataTypeInstance";
			}

			if (type.IsArray)
			{
				dataTypeType = typeof(DataArray<>).MakeGenericType(type.GetElementType());

				return "DataTypeInstance";
			}

			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
			{
				dataType = TryGetNullableDataType(type);
			}

			if (dataType == null)
			{
				string dataTypeName;

				if (string.IsNullOrEmpty(type.Namespace))
				{
					dataTypeName = type.Name + "DataType";
				}
				else
				{
					dataTypeName = type.Namespace + "." + type.Name + "DataType";
				}

				// For a nested type, Namespace is the enclosing namespace and Name is the simple
				// name, so the companion is looked up as a top-level type.
				dataTypeType = type.Assembly.GetType(dataTypeName, false);

				// A private nested type without a companion is resolved through its base type; the
				// recursion passes false for isStatic because the base is handled as an ordinary
				// class.
				if (dataTypeType == null && type.IsNestedPrivate)
				{
					Type baseType = type.BaseType;

					return GetDataTypeInstanceFieldName(false, ref dataType, baseType, out dataTypeType);
				}

				// With no companion type, the type itself must expose "DataTypeInstance";
				// otherwise the caller reports the missing field.
				if (dataTypeType == null)
				{
					dataTypeType = type;

					return "DataTypeInstance";
				}

				return "Instance";
			}

			dataTypeType = null;

			return null;
		}

		/// <summary>
		/// Each DataType supplies its UnderlyingInstanceType as the CLR type argument, in the same
		/// order as the arguments.
		/// </summary>
		private static Type MakeGenericType(Type type, DataType[] typeArguments)
		{
			Type[] types = new Type[typeArguments.Length];

			for (int i = 0; i < typeArguments.Length; i++)
			{
				types[i] = typeArguments[i].UnderlyingInstanceType;
			}

			return type.MakeGenericType(types);
		}

		/// <summary>
		/// Reads arguments separated by ';' at nesting depth zero, with nested '&lt;' and '&gt;'
		/// counted so "A&lt;B; C&gt;" stays one argument. After a ';' the scan skips two
		/// characters, the separator and the space after it. On return, start points just past the
		/// matching '&gt;'.
		/// </summary>
		private static DataType[] ReadTypeArguments(string typeFullName, ref int start, bool throwExceptionIfNotFoundType)
		{
			// The list is cleared first and copied to an array before being handed back to
			// DataPool, so the returned array does not share the pooled list.
			var list = DataPool.Get<List<DataType>>();
			list.Clear();

			start++;

			while (start < typeFullName.Length)
			{
				int end = start;
				int openGenericCount = 0;

				for (; end < typeFullName.Length; end++)
				{
					char nextChar = typeFullName[end];

					if ((nextChar == ';' || nextChar == '>') && openGenericCount == 0)
					{
						break;
					}

					switch (nextChar)
					{
						case '<':
							openGenericCount++;
							break;
						case '>':
							openGenericCount--;
							break;
					}
				}

				// If no separator is found before the end of the string, start moves to the end
				// and the loop ends.
				if (end < typeFullName.Length)
				{
					list.Add(GetDataType(typeFullName.Substring(start, end - start), throwExceptionIfNotFoundType));

					if (typeFullName[end] == '>')
					{
						start = end + 1;
						break;
					}

					// Skips the ';' and the single space that follows it in "N.A, X; N.B, X".
					start = end + 2;
				}
				else
				{
					start = end;
				}
			}

			DataType[] dataTypeArguments = list.ToArray();

			DataPool.Release(list);

			return dataTypeArguments;
		}

		/// <summary>
		/// Every public static property of DataBuiltInTypes, inherited ones included, must return a
		/// DataType, since each value is cast and registered.
		/// </summary>
		private static void RegisterBuiltInTypes()
		{
			PropertyInfo[] dataTypes = typeof(DataBuiltInTypes).GetProperties(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);

			for (int i = 0; i < dataTypes.Length; i++)
			{
				Register((DataType)dataTypes[i].GetValue(null, null));
			}
		}

		/// <summary>
		/// Enters a built-in under its assembly name and under the paired form, so "Foo.SL" is also
		/// stored as "Foo" and "Foo" also as "Foo.SL". It is also keyed by its InstanceType for the
		/// Type lookup.
		/// </summary>
		private static void Register(DataType dataType)
		{
			TypeKey key = new TypeKey(dataType.AssemblyName, dataType.Namespace, dataType.Name, dataType.TypeArguments);

			_DataTypesByKey.Add(key, dataType);

			if (dataType.AssemblyName.EndsWith(SilverlightAssemblySuffix, StringComparison.OrdinalIgnoreCase))
			{
				TypeKey key2 = new TypeKey(
					dataType.AssemblyName.Substring(0, dataType.AssemblyName.Length - SilverlightAssemblySuffix.Length),
					dataType.Namespace, dataType.Name, dataType.TypeArguments);

				_DataTypesByKey.Add(key2, dataType);
			}
			else
			{
				TypeKey key2 = new TypeKey(dataType.AssemblyName + SilverlightAssemblySuffix, dataType.Namespace, dataType.Name, dataType.TypeArguments);

				_DataTypesByKey.Add(key2, dataType);
			}

			_DataTypesByType.Add(dataType.InstanceType, dataType);
		}

		/// <summary>
		/// Builds DataNullableType.GetInstanceFor&lt;T&gt; for the single argument of
		/// Nullable&lt;T&gt; and passes it the argument's DataType, which may be null when none is
		/// found.
		/// </summary>
		private static DataType TryGetNullableDataType(Type type)
		{
			Type[] typeArguments = type.GetGenericArguments();

			if (typeArguments.Length == 1)
			{
				DataType argumentDataType = GetDataType(typeArguments[0], false);

				MethodInfo method = _GetNullableInstanceMethod.MakeGenericMethod(typeArguments[0]);

				object result = method.Invoke(null, new object[] { argumentDataType });

				return result as DataType;
			}

			return null;
		}

		/// <summary>
		/// Uses the same single-entry shortcut as GetAssembly; a missing prefix returns null and
		/// leaves the shortcut unchanged.
		/// </summary>
		private static IDataTypeLoader GetLoader(string prefix)
		{
			lock (_Loaders)
			{
				IDataTypeLoader loader;

				if (_LastLoaderPrefix == prefix)
				{
					return _LastLoader;
				}

				if (_Loaders.TryGetValue(prefix, out loader))
				{
					_LastLoaderPrefix = prefix;
					_LastLoader = loader;

					return loader;
				}

				return null;
			}
		}

		/// <summary>
		/// Checks the last answer, the cache, then a loader matched by the prefix before the first
		/// ':' (for example "db" in "db:orders"). A matched loader is cached as one entry with no
		/// assembly or namespace. Otherwise the one-time scan runs, and any failure there is
		/// wrapped with the namespace in question. Null means the namespace is unknown.
		/// </summary>
		private static AssemblyNamespaceEntry[] GetXmlNamespaceContent(string xmlNamespace)
		{
			lock (_XmlNamespaceContentCache)
			{
				if (_LastXmlNamespace == xmlNamespace)
				{
					return _LastXmlNamespaceContent;
				}

				AssemblyNamespaceEntry[] content;

				if (_XmlNamespaceContentCache.TryGetValue(xmlNamespace, out content))
				{
					_LastXmlNamespace = xmlNamespace;
					_LastXmlNamespaceContent = content;

					return content;
				}

				int index = xmlNamespace.IndexOf(':');

				if (index != -1)
				{
					var loader = GetLoader(xmlNamespace.Substring(0, index));

					if (loader != null)
					{
						content = new[] { new AssemblyNamespaceEntry(null, null, loader) };

						_LastXmlNamespace = xmlNamespace;
						_LastXmlNamespaceContent = content;

						_XmlNamespaceContentCache.Add(xmlNamespace, content);

						return content;
					}
				}

				bool success;

				try
				{
					success = UpdateXmlNamespaceContentCache();
				}
				catch (Exception ex)
				{
					throw new InvalidOperationException(
						SR.XmlNamespaceNotAvailable(xmlNamespace), ex);
				}

				if (success && _XmlNamespaceContentCache.TryGetValue(xmlNamespace, out content))
				{
					_LastXmlNamespace = xmlNamespace;
					_LastXmlNamespaceContent = content;

					return content;
				}

				return null;
			}
		}

		/// <summary>
		/// Returns true only on the call that performs the scan; both XML namespace locks are taken
		/// in the same order as in RegisterAssembly.
		/// </summary>
		private static bool UpdateXmlNamespaceContentCache()
		{
			lock (_XmlNamespaceContentCache)
			{
				lock (_XmlNamespaceByAssemblyNamespace)
				{
					if (_XmlNamespacesLoaded)
						return false;

					Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

					for (int i = 0; i < assemblies.Length; i++)
					{
						LoadXmlNamespacesFromAssembly(assemblies[i]);
					}

					_XmlNamespacesLoaded = true;
				}
			}

			return true;
		}

		/// <summary>
		/// Groups consecutive definitions that share an XML namespace and saves each group when the
		/// namespace changes and at the end. A new group is seeded with entries already cached for
		/// that namespace, so definitions from several assemblies, or non-adjacent ones in the same
		/// assembly, merge instead of replacing each other. Definitions before the first non-null
		/// XML namespace are skipped because no list exists yet.
		/// </summary>
		private static void LoadXmlNamespacesFromAssembly(Assembly assembly)
		{
			var definitions = GetXmlnsDefinitions(assembly);

			string xmlNamespace = null;

			List<AssemblyNamespaceEntry> entries = null;

			foreach (var definition in definitions)
			{
				if (xmlNamespace != definition.XmlNamespace)
				{
					if (xmlNamespace == null)
					{
						entries = new List<AssemblyNamespaceEntry>();
					}
					else
					{
						AddXmlNamespaceContent(xmlNamespace, entries);
						// Clearing is safe because AddXmlNamespaceContent stores an array copy.
						entries.Clear();
					}

					xmlNamespace = definition.XmlNamespace;

					if (_XmlNamespaceContentCache.Count > 0 &&
						xmlNamespace != null &&
						_XmlNamespaceContentCache.TryGetValue(xmlNamespace, out var content))
					{
						entries.AddRange(content);
					}
				}

				if (entries != null)
				{
					// An attribute with no assembly name refers to the assembly that carries it.
					AssemblyNamespaceEntry entry = new AssemblyNamespaceEntry(
						string.IsNullOrEmpty(definition.AssemblyName) ? GetAssemblyName(assembly) : definition.AssemblyName,
						definition.ClrNamespace, null);

					// Duplicate assembly/namespace pairs are dropped, so repeated registration
					// does not grow the candidate list.
					if (!entries.Contains(entry))
					{
						entries.Add(entry);
					}
				}
			}

			if (xmlNamespace != null)
			{
				AddXmlNamespaceContent(xmlNamespace, entries);
			}
		}

		/// <summary>
		/// Standard XmlnsDefinition attributes come before the data-specific ones, and that order
		/// sets which candidates are tried first.
		/// </summary>
		private static IEnumerable<XmlnsDefinition> GetXmlnsDefinitions(Assembly assembly)
		{
			object[] xmlnsDefinitions = assembly.GetCustomAttributes(typeof(XmlnsDefinitionAttribute), false);
			for (int i = 0; i < xmlnsDefinitions.Length; i++)
			{
				yield return new XmlnsDefinition((XmlnsDefinitionAttribute)xmlnsDefinitions[i]);
			}

			object[] dataXmlnsDefinitions = assembly.GetCustomAttributes(typeof(DataXmlnsDefinitionAttribute), false);
			for (int i = 0; i < dataXmlnsDefinitions.Length; i++)
			{
				yield return new XmlnsDefinition((DataXmlnsDefinitionAttribute)dataXmlnsDefinitions[i]);
			}
		}

		/// <summary>
		/// Replaces the namespace's array and records the reverse mapping only for pairs not
		/// already mapped, so the first XML namespace seen for an assembly/namespace pair is kept.
		/// </summary>
		private static void AddXmlNamespaceContent(string xmlNamespace, List<AssemblyNamespaceEntry> entires)
		{
			var content = entires.ToArray();

			if (_XmlNamespaceContentCache.ContainsKey(xmlNamespace))
			{
				_XmlNamespaceContentCache.Remove(xmlNamespace);
			}

			_XmlNamespaceContentCache.Add(xmlNamespace, content);

			for (int i = 0; i < content.Length; i++)
			{
				var entry = content[i];

				var key = new AssemblyNamespaceKey(entry.AssemblyName, entry.NamespaceName);

				if (!_XmlNamespaceByAssemblyNamespace.ContainsKey(key))
				{
					_XmlNamespaceByAssemblyNamespace.Add(key, xmlNamespace);
				}
			}
		}

		#endregion // Static Methods

		#region Structs

		/// <summary>
		/// Dictionary key for the keyed lookup; strings compare by value and type arguments by
		/// element reference. A null argument array equals only another null, not an empty array.
		/// The hash uses only the type name, so the name must not be null.
		/// </summary>
		private struct TypeKey : IEquatable<TypeKey>
		{
			private readonly string _assemblyName;
			private readonly string _namespaceName;
			private readonly DataType[] _typeArguments;
			private readonly string _typeName;

			public TypeKey(string assemblyName, string namespaceName, string typeName, DataType[] typeArguments)
			{
				_assemblyName = assemblyName;
				_namespaceName = namespaceName;
				_typeName = typeName;
				_typeArguments = typeArguments;
			}

			public bool Equals(TypeKey other)
			{
				if (_typeName != other._typeName)
				{
					return false;
				}

				if (_namespaceName != other._namespaceName)
				{
					return false;
				}

				if (_assemblyName != other._assemblyName)
				{
					return false;
				}

				if (_typeArguments != other._typeArguments)
				{
					if (_typeArguments == null || other._typeArguments == null)
						return false;

					if (_typeArguments.Length != other._typeArguments.Length)
						return false;

					for (int i = 0; i < _typeArguments.Length; i++)
					{
						if (!ReferenceEquals(_typeArguments[i], other._typeArguments[i]))
						{
							return false;
						}
					}
				}

				return true;
			}

			public override int GetHashCode()
			{
				return _typeName.GetHashCode();
			}
		}

		/// <summary>
		/// Key for the XML Type cache; the hash uses only the type name, and equality also checks
		/// the namespace.
		/// </summary>
		private struct XmlNamespaceTypeKey : IEquatable<XmlNamespaceTypeKey>
		{
			private readonly string _typeName;
			private readonly string _xmlNamespace;

			public XmlNamespaceTypeKey(string xmlNamespace, string typeName)
			{
				_xmlNamespace = xmlNamespace;
				_typeName = typeName;
			}

			public override int GetHashCode()
			{
				return _typeName.GetHashCode();
			}

			public bool Equals(XmlNamespaceTypeKey other)
			{
				return _typeName == other._typeName && _xmlNamespace == other._xmlNamespace;
			}

			public override bool Equals(object obj)
			{
				if (obj is XmlNamespaceTypeKey)
				{
					var other = (XmlNamespaceTypeKey)obj;

					return Equals(other);
				}

				return false;
			}
		}

		/// <summary>
		/// Like TypeKey, but a null argument array equals an empty one, so the one-argument and
		/// no-argument overloads share cache entries.
		/// </summary>
		private struct XmlNamespaceTypeKeyWithArgs : IEquatable<XmlNamespaceTypeKeyWithArgs>
		{
			private readonly DataType[] _typeArguments;
			private readonly string _typeName;
			private readonly string _xmlNamespace;

			public XmlNamespaceTypeKeyWithArgs(string xmlNamespace, string typeName, DataType[] typeArguments)
			{
				_xmlNamespace = xmlNamespace;
				_typeName = typeName;
				_typeArguments = typeArguments;
			}

			public bool Equals(XmlNamespaceTypeKeyWithArgs other)
			{
				if (_typeName != other._typeName)
				{
					return false;
				}

				if (_xmlNamespace != other._xmlNamespace)
				{
					return false;
				}

				if (_typeArguments != other._typeArguments)
				{
					if (other._typeArguments == null)
					{
						return _typeArguments.Length == 0;
					}

					if (_typeArguments == null)
					{
						return other._typeArguments.Length == 0;
					}

					if (_typeArguments.Length != other._typeArguments.Length)
						return false;

					for (int i = 0; i < _typeArguments.Length; i++)
					{
						if (!ReferenceEquals(_typeArguments[i], other._typeArguments[i]))
						{
							return false;
						}
					}
				}

				return true;
			}

			public override bool Equals(object obj)
			{
				if (obj is XmlNamespaceTypeKeyWithArgs)
				{
					var other = (XmlNamespaceTypeKeyWithArgs)obj;

					return Equals(other);
				}

				return false;
			}

			public override int GetHashCode()
			{
				return _typeName.GetHashCode();
			}
		}

		/// <summary>
		/// Key for the reverse map; the hash uses only the namespace name, so that name must not be
		/// null.
		/// </summary>
		private struct AssemblyNamespaceKey : IEquatable<AssemblyNamespaceKey>
		{
			private readonly string _assemblyName;
			private readonly string _namespaceName;

			public AssemblyNamespaceKey(string assemblyName, string namespaceName)
			{
				_assemblyName = assemblyName;
				_namespaceName = namespaceName;
			}

			public bool Equals(AssemblyNamespaceKey other)
			{
				return _assemblyName == other._assemblyName && _namespaceName == other._namespaceName;
			}

			public override int GetHashCode()
			{
				return _namespaceName.GetHashCode();
			}
		}

		/// <summary>
		/// A candidate for an XML namespace: either an assembly/namespace pair or a loader with
		/// both names null.
		/// </summary>
		private struct AssemblyNamespaceEntry
		{
			private readonly string _assemblyName;
			private readonly string _namespaceName;
			private readonly IDataTypeLoader _loader;

			public AssemblyNamespaceEntry(string assemblyName, string namespaceName, IDataTypeLoader loader)
			{
				_assemblyName = assemblyName;
				_namespaceName = namespaceName;
				_loader = loader;
			}

			public string AssemblyName { get { return _assemblyName; } }
			public string NamespaceName { get { return _namespaceName; } }
			public IDataTypeLoader Loader { get { return _loader; } }
		}

		/// <summary>
		/// Gives both attribute kinds one shape so LoadXmlNamespacesFromAssembly can handle them
		/// alike.
		/// </summary>
		private class XmlnsDefinition
		{
			public XmlnsDefinition(XmlnsDefinitionAttribute attribute)
			{
				AssemblyName = attribute.AssemblyName;
				ClrNamespace = attribute.ClrNamespace;
				XmlNamespace = attribute.XmlNamespace;
			}

			public XmlnsDefinition(DataXmlnsDefinitionAttribute attribute)
			{
				AssemblyName = attribute.AssemblyName;
				ClrNamespace = attribute.ClrNamespace;
				XmlNamespace = attribute.XmlNamespace;
			}

			public string AssemblyName { get; private set; }
			public string ClrNamespace { get; private set; }
			public string XmlNamespace { get; private set; }
		}

		#endregion // Structs
	}
}
