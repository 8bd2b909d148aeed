namespace Infragistics.Models.Injection {
    using System;
    using System.Diagnostics;
    using System.Threading;
    using System.ComponentModel;
    using System.Globalization;
    using System.Resources;
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [DebuggerNonUserCode()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0")]
    [global::System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    internal class SR {
        /// <summary>
        /// Created on first use under InternalSyncObject and never replaced afterwards, so every
        /// lookup shares one manager.
        /// </summary>
        private static ResourceManager _resourceManager;
        /// <summary>
        /// Filled once through a compare-and-swap rather than a lock, because it is itself the
        /// object the lock is taken on.
        /// </summary>
        private static object _internalSyncObject;
        /// <summary>
        /// Null until Culture is set; a null culture makes GetString fall back to the current
        /// thread's UI culture.
        /// </summary>
        private static CultureInfo _resourceCulture;

        internal SR() {
        }

        /// <summary>
        ///   Internal synchronization object, used for thread-safe access and lazy initialization.
        /// </summary>
        internal static object InternalSyncObject {
            get {
                // Several threads may each allocate an object here, but CompareExchange keeps only
                // the first one stored, so all callers end up locking the same instance.
                if (object.ReferenceEquals(_internalSyncObject, null)) {
                    Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
                }
                return _internalSyncObject;
            }
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager {
            get {
                // Double-checked: this unlocked test skips the monitor once the manager exists,
                // and the second test inside the lock stops two racing threads from each building
                // one.
                if (object.ReferenceEquals(_resourceManager, null)) {
                    // Enter and Exit both read InternalSyncObject again; this works because that
                    // property returns the same stored object once it has been set.
                    Monitor.Enter(InternalSyncObject);
                    try {
                        if (object.ReferenceEquals(_resourceManager, null)) {
                            // The base name must match the embedded resource's full name,
                            // namespace included, or every GetString below returns null instead of
                            // a message.
                            Interlocked.Exchange<ResourceManager>(ref _resourceManager, new ResourceManager("Infragistics.Models.Injection.SR", typeof(SR).Assembly));
                        }
                    }
                    finally {
                        // Released in finally so a failing ResourceManager constructor cannot
                        // leave the lock held and block every later lookup.
                        Monitor.Exit(InternalSyncObject);
                    }
                }
                return _resourceManager;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                // The setter takes no lock and can be called at any time, so a change applies to
                // every thread's later lookups, including lookups already under way elsewhere.
                _resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type of adapter must be subtype of target type..
        /// </summary>
        internal static string AdapterRegistryAdapterTypeMustBeSubtypeofTargetType {
            get {
                // The string properties below all follow this pattern: each read is a fresh lookup
                // under the current Culture, so nothing is cached per culture here.
                return ResourceManager.GetString("AdapterRegistryAdapterTypeMustBeSubtypeofTargetType", _resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type of adapter must have a single-argument constructor or provide a construction strategy with a dependencies factory..
        /// </summary>
        internal static string AdapterRegistryAdapterTypeMustHaveASingleArgumentConstructorOrProvideADependenciesFactory {
            get {
                // The key is split across two literals only for line length; they join at compile
                // time into the same text as the matching ResourceNames constant.
                return ResourceManager.GetString("AdapterRegistryAdapterTypeMustHaveASingleArgumentConstructorOrProvideADependenciesFa" +
                        "ctory", _resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type of adapter must have a single constructor.
        /// </summary>
        internal static string AdapterRegistryAdapterTypeMustHaveASingleConstructor {
            get {
                return ResourceManager.GetString("AdapterRegistryAdapterTypeMustHaveASingleConstructor", _resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to  Type of adapter must have an unique and single-argument constructor that can receive the adapted type as a constructor..
        /// </summary>
        internal static string AdapterRegistryAdapterTypeMustReceiveTheAdaptedTypeAsFirstArgumentuctor {
            get {
                // The key is spelled exactly as the resource entry is named; renaming either the
                // entry or this key alone makes the lookup return null.
                return ResourceManager.GetString("AdapterRegistryAdapterTypeMustReceiveTheAdaptedTypeAsFirstArgumentuctor", _resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &quot;Type must be one of: AdapterFactory, or Func&lt;{0}, {1}&gt;, or {1}, or Type.&quot;.
        /// </summary>
        internal static string AdapterRegistryInvalidAdapter {
            get {
                // Returned unformatted even though the text holds {0} and {1} placeholders, so
                // callers have to pass it through string.Format themselves.
                return ResourceManager.GetString("AdapterRegistryInvalidAdapter", _resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The method requires that the registry has been frozen already..
        /// </summary>
        internal static string AdapterRegistryMustBeFrozenBeforeAccessingAdapters {
            get {
                return ResourceManager.GetString("AdapterRegistryMustBeFrozenBeforeAccessingAdapters", _resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The method requires that the registry has been unfrozen already..
        /// </summary>
        internal static string AdapterRegistryMustBeUnfrozenBeforeAddingNewAdapter {
            get {
                return ResourceManager.GetString("AdapterRegistryMustBeUnfrozenBeforeAddingNewAdapter", _resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Argument must not be null..
        /// </summary>
        internal static string ArgumentMustNotBeNull {
            get {
                return ResourceManager.GetString("ArgumentMustNotBeNull", _resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Argument precondition not satisfied..
        /// </summary>
        internal static string ArgumentPreconditionNotSatisfied {
            get {
                return ResourceManager.GetString("ArgumentPreconditionNotSatisfied", _resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Assertion failed..
        /// </summary>
        internal static string AssertionFailed {
            get {
                return ResourceManager.GetString("AssertionFailed", _resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid first argument type. First arguments must be Types and strings..
        /// </summary>
        internal static string DependenciesFactoryInvalidFirstArgumentType {
            get {
                return ResourceManager.GetString("DependenciesFactoryInvalidFirstArgumentType", _resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to First arguments for BuildResolver cannot be more than the actual number of arguments for BuildResolver..
        /// </summary>
        internal static string DependenciesFactoryMoreFirstArgumentsThanActualArguments {
            get {
                return ResourceManager.GetString("DependenciesFactoryMoreFirstArgumentsThanActualArguments", _resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No registerd factory for the given type, nor a resolution has been defined for the specfied type..
        /// </summary>
        internal static string DependenciesFactoryNoRegisteredFactoryForTheGivenType {
            get {
                return ResourceManager.GetString("DependenciesFactoryNoRegisteredFactoryForTheGivenType", _resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to State precondition not satisfied.
        /// </summary>
        internal static string StatePreconditionNotSatisfied {
            get {
                return ResourceManager.GetString("StatePreconditionNotSatisfied", _resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to It is not possible to create an adapter for the adapted object of type &quot;{0}&quot;..
        /// </summary>
        internal static string AdapterRegistryNoAvailableAdapter(object arg0) {
            // The same culture is used both to look up the template and to format the argument, so
            // numbers and dates in arg0 follow that culture. If the key is missing, GetString
            // returns null and string.Format throws ArgumentNullException.
            return string.Format(_resourceCulture, ResourceManager.GetString("AdapterRegistryNoAvailableAdapter", _resourceCulture), arg0);
        }

        /// <summary>
        ///   Looks up a localized string similar to Argument precondition not satisfied; the method requires that {0}..
        /// </summary>
        internal static string ArgumentPreconditionNotSatisfiedTheMethodRequiresThat(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ArgumentPreconditionNotSatisfiedTheMethodRequiresThat", _resourceCulture), arg0);
        }

        /// <summary>
        ///   Looks up a localized string similar to Argument &#39;{0}&#39; must not be null..
        /// </summary>
        internal static string ArgumentXMustNotBeNull(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ArgumentXMustNotBeNull", _resourceCulture), arg0);
        }

        /// <summary>
        ///   Looks up a localized string similar to Argument &apos;{0}&apos; must not be null nor empty..
        /// </summary>
        internal static string ArgumentXMustNotBeNullNorEmpty(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ArgumentXMustNotBeNullNorEmpty", _resourceCulture), arg0);
        }

        /// <summary>
        ///   Looks up a localized string similar to A cycle was detected in dependencies for &quot;{0}&quot;..
        /// </summary>
        internal static string DependenciesFactoryCycleDetected(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("DependenciesFactoryCycleDetected", _resourceCulture), arg0);
        }

        /// <summary>
        ///   Looks up a localized string similar to No registerd factory for the name &quot;{0}&quot; has been found..
        /// </summary>
        internal static string DependenciesFactoryNoRegisteredFactoryForTheName(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("DependenciesFactoryNoRegisteredFactoryForTheName", _resourceCulture), arg0);
        }

        /// <summary>
        ///   Looks up a localized string similar to No registerd factory for the given type &quot;{0}&quot; nor a resolution has been defined for the specified type..
        /// </summary>
        internal static string DependenciesFactoryNoRegisteredFactoryForTheType(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("DependenciesFactoryNoRegisteredFactoryForTheType", _resourceCulture), arg0);
        }

        /// <summary>
        ///   Looks up a localized string similar to No valid constructor found for the given type &quot;{0}&quot;..
        /// </summary>
        internal static string DependenciesFactoryNoValidConstructorFound(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("DependenciesFactoryNoValidConstructorFound", _resourceCulture), arg0);
        }

        /// <summary>
        ///   Looks up a localized string similar to Registered factory for &quot;{0}&quot; is not a singleton..
        /// </summary>
        internal static string RegisteredFactoryIsNotASingletonFactory(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("RegisteredFactoryIsNotASingletonFactory", _resourceCulture), arg0);
        }

        /// <summary>
        ///   Looks up a localized string similar to State precondition not satisfied; the method requires that {0}..
        /// </summary>
        internal static string StatePreconditionNotSatisfiedTheMethodRequiresThat(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("StatePreconditionNotSatisfiedTheMethodRequiresThat", _resourceCulture), arg0);
        }

        /// <summary>
        ///   Looks up a localized string similar to Unexpected value &quot;{0}&quot; for enum &quot;{1}&quot;..
        /// </summary>
        internal static string UnexpectedEnumValue(object arg0, object arg1) {
            // arg0 fills {0}, the value, and arg1 fills {1}, the enum name; passing them the other
            // way round swaps them in the message.
            return string.Format(_resourceCulture, ResourceManager.GetString("UnexpectedEnumValue", _resourceCulture), arg0, arg1);
        }
        /// <summary>
        /// These constants copy the keys used in the lookups above, so other code can refer to a
        /// resource by name without writing the text by hand. Keep both in step when an entry is
        /// renamed.
        /// </summary>
        internal class ResourceNames {
            internal const string AdapterRegistryAdapterTypeMustBeSubtypeofTargetType = "AdapterRegistryAdapterTypeMustBeSubtypeofTargetType";
            internal const string AdapterRegistryAdapterTypeMustHaveASingleArgumentConstructorOrProvideADependenciesFactory = "AdapterRegistryAdapterTypeMustHaveASingleArgumentConstructorOrProvideADependenciesFactory";
            internal const string AdapterRegistryAdapterTypeMustHaveASingleConstructor = "AdapterRegistryAdapterTypeMustHaveASingleConstructor";
            internal const string AdapterRegistryAdapterTypeMustReceiveTheAdaptedTypeAsFirstArgumentuctor = "AdapterRegistryAdapterTypeMustReceiveTheAdaptedTypeAsFirstArgumentuctor";
            internal const string AdapterRegistryInvalidAdapter = "AdapterRegistryInvalidAdapter";
            internal const string AdapterRegistryMustBeFrozenBeforeAccessingAdapters = "AdapterRegistryMustBeFrozenBeforeAccessingAdapters";
            internal const string AdapterRegistryMustBeUnfrozenBeforeAddingNewAdapter = "AdapterRegistryMustBeUnfrozenBeforeAddingNewAdapter";
            internal const string AdapterRegistryNoAvailableAdapter = "AdapterRegistryNoAvailableAdapter";
            internal const string ArgumentMustNotBeNull = "ArgumentMustNotBeNull";
            internal const string ArgumentPreconditionNotSatisfied = "ArgumentPreconditionNotSatisfied";
            internal const string ArgumentPreconditionNotSatisfiedTheMethodRequiresThat = "ArgumentPreconditionNotSatisfiedTheMethodRequiresThat";
            internal const string ArgumentXMustNotBeNull = "ArgumentXMustNotBeNull";
            internal const string ArgumentXMustNotBeNullNorEmpty = "ArgumentXMustNotBeNullNorEmpty";
            internal const string AssertionFailed = "AssertionFailed";
            internal const string DependenciesFactoryCycleDetected = "DependenciesFactoryCycleDetected";
            internal const string DependenciesFactoryInvalidFirstArgumentType = "DependenciesFactoryInvalidFirstArgumentType";
            internal const string DependenciesFactoryMoreFirstArgumentsThanActualArguments = "DependenciesFactoryMoreFirstArgumentsThanActualArguments";
            internal const string DependenciesFactoryNoRegisteredFactoryForTheGivenType = "DependenciesFactoryNoRegisteredFactoryForTheGivenType";
            internal const string DependenciesFactoryNoRegisteredFactoryForTheName = "DependenciesFactoryNoRegisteredFactoryForTheName";
            internal const string DependenciesFactoryNoRegisteredFactoryForTheType = "DependenciesFactoryNoRegisteredFactoryForTheType";
            internal const string DependenciesFactoryNoValidConstructorFound = "DependenciesFactoryNoValidConstructorFound";
            internal const string RegisteredFactoryIsNotASingletonFactory = "RegisteredFactoryIsNotASingletonFactory";
            internal const string StatePreconditionNotSatisfied = "StatePreconditionNotSatisfied";
            internal const string StatePreconditionNotSatisfiedTheMethodRequiresThat = "StatePreconditionNotSatisfiedTheMethodRequiresThat";
            internal const string UnexpectedEnumValue = "UnexpectedEnumValue";
        }
    }
}
