/*
 * Builds adapters by reflection. The constructor picks the adapter type's public constructor with
 * the most parameters and decides once how it will be called. CreateAdapter then invokes that
 * constructor for each request, passing the adapted object when the first parameter type accepts
 * the source type and leaving any other parameters to a DependenciesFactory. An optional init
 * callback runs on each new adapter before it is returned, and the generic subclass adds a typed
 * entry point that casts the result to TTarget.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Infragistics.Models.Injection;
using JetBrains.Annotations;

namespace Infragistics.Models.Data.Adapters {
    /// <summary>
    /// Does not implement <see cref="IAdapterFactory{TSource,TTarget}"/> because it requires least one constructor which is
    /// assignable from its adaptee type.
    /// </summary>
    public class FromTypeAdapterFactory : IAdapterFactory {
        /// <summary>
        /// May be null only when the chosen constructor takes exactly one parameter whose type
        /// accepts the source type; the constructor rejects every other null case.
        /// </summary>
        private readonly DependenciesFactory _factory;
        private readonly ConstructorEntry _constructor;
        /// <summary>
        /// True when the chosen constructor's first parameter type accepts the source type, so the
        /// adapted object is passed in as that argument.
        /// </summary>
        private readonly Boolean _requiresAdaptedObject;

        [SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse")]
        [SuppressMessage("ReSharper", "HeuristicUnreachableCode")]
        private readonly Action<Object> _init;

        /// <summary>
        /// Chains with a null DependenciesFactory, so the adapter type must offer a
        /// single-parameter constructor whose type accepts source.
        /// </summary>
        [SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse")]
        [SuppressMessage("ReSharper", "RedundantStringFormatCall")]
        public FromTypeAdapterFactory(Type source, Type target, Type adapterType, [CanBeNull] Action<Object> init) : this(source, target, adapterType, null, init) {
        }

        [SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse")]
        [SuppressMessage("ReSharper", "HeuristicUnreachableCode")]
        public FromTypeAdapterFactory(Type source, Type target, Type adapterType, [CanBeNull] DependenciesFactory factory, [CanBeNull] Action<Object> init) {
            DataContract.NotNull(target, "target");
            DataContract.NotNull(adapterType, "adapterType");
            if (!target.IsAssignableFrom(adapterType)) throw new InvalidAdapterTypeException(SR.AdapterRegistryAdapterTypeMustBeSubtypeofTargetType);
            var constructors = adapterType.GetConstructors();
            var maxParameters = -1;
            ConstructorInfo constructor = null;
            // Keeps the public constructor with the most parameters; the strict comparison keeps
            // the first one found on a tie, e.g. parameter counts 0, 2, 2 select the first
            // two-parameter constructor.
            for (var i = 0; i < constructors.Length; i++) {
                var parameters = constructors[i].GetParameters().Length;
                if (maxParameters < parameters) {
                    constructor = constructors[i];
                    maxParameters = parameters;
                }
            }
            // Reached only when the adapter type exposes no public constructor.
            if (constructor == null) throw new InvalidAdapterTypeException(SR.AdapterRegistryAdapterTypeMustHaveASingleConstructor);
            this._constructor = new ConstructorEntry(constructor);
            this._requiresAdaptedObject = this._constructor.Parameters.Length > 0 && this._constructor.Parameters[0].IsAssignableFrom(source);

            // Without a factory nothing can fill extra or unrelated parameters: constructors
            // (ISource x, ILog y) or () are rejected here, while (ISource x) is accepted when
            // ISource accepts the source type.
            if (factory == null && (this._constructor.Parameters.Length > 1 || !this._requiresAdaptedObject)) {
                throw new InvalidAdapterTypeException(SR.AdapterRegistryAdapterTypeMustHaveASingleArgumentConstructorOrProvideADependenciesFactory);
            }
            this._factory = factory;
            this._init = init;
        }

        public Object CreateAdapter(Object adaptedObject) {
            Object result;
            if (this._factory == null) {
                // This branch is reached only after the constructor has confirmed a single
                // parameter that accepts the source type.
                result = this._constructor.InvokeSingleArgument(adaptedObject);
            } else if (this._requiresAdaptedObject) {
                // The adapted object goes to the dependencies factory as the sole supplied
                // argument.
                result = this._factory.CreateWith(this._constructor, new[]{ adaptedObject });
            } else {
                result = this._factory.CreateWith(this._constructor, new Object[0]);
            }
            // Runs on every call, after construction and before return; this class keeps no cache
            // of its own.
            if (this._init != null) {
                this._init(result);
            }
            return result;
        }
    }

    public partial class FromTypeAdapterFactory<TSource, TTarget> : 
        FromTypeAdapterFactory, 
        IAdapterFactory<TSource, TTarget>
        where TSource : class where TTarget : class {
        
        /// <summary>
        /// Initializes a new instance of the <see cref="FromTypeAdapterFactory{TSource,TTarget}"/> class.
        /// </summary>
        /// <param name="adapterType">An adapter type: a subtype of <typeparamref name="TTarget"/></param>
        public FromTypeAdapterFactory(Type adapterType) : this(adapterType, null, null) {
        }

        /// <summary>
        /// Creates an adapter for the specified adapted object.
        /// </summary>
        /// <param name="adaptedObject">The object to adapt.</param>
        /// <returns>
        /// The adapter.
        /// </returns>
        [CanBeNull]
        public TTarget CreateAdapter(TSource adaptedObject) {
            // as returns null instead of throwing when the created object is not a TTarget, which
            // is why the result is marked CanBeNull.
            return base.CreateAdapter(adaptedObject) as TTarget;
        }
    }
}
