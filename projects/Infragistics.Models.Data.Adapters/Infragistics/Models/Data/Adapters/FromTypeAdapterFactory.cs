/*
 * Builds adapters by reflection from a concrete adapter type. The constructor checks that this
 * type is assignable to the target type and picks its public constructor with the most parameters.
 * It then decides whether that constructor's first parameter takes the adapted object; without a
 * DependenciesFactory, the constructor must take exactly that one argument. CreateAdapter either
 * invokes the constructor with the adapted object or hands construction to the
 * DependenciesFactory, then runs the optional init callback on the result. The generic subclass
 * takes source and target from its type arguments and adds a typed overload.
 */
using System;

namespace Infragistics.Models.Data.Adapters
{
    public class FactoryException: System.Exception
    {
        public FactoryException(string message): base(message)
        {
            
        }
    }
    
    public class FromTypeAdapterFactory: IAdapterFactory
    {
        private readonly DependenciesFactory _factory;
        private readonly ConstructorEntry _constructor;
        private readonly bool _requiresAdaptedObject;
        private readonly Action<object> _init;

        public FromTypeAdapterFactory(Type source, Type target, Type adapterType, Action<object> init)
            : this(source, target, adapterType, null, init)
        {
        }

        public FromTypeAdapterFactory(Type source, Type target, Type adapterType, DependenciesFactory factory, Action<object> init)
        {
            DataContract.NotNull(target, nameof(target));
            DataContract.NotNull(adapterType, nameof(adapterType));

            if (!target.IsAssignableFrom(adapterType))
                throw new InvalidAdapterTypeException(Injection.SR.AdapterRegistryAdapterTypeMustBeSubtypeofTargetType);

            var ctors = adapterType.GetConstructors();
            // This starts at -1 so the first constructor examined, even a parameterless one, is
            // taken. Because the comparison is strict, a tie keeps whichever constructor came
            // first in GetConstructors order.
            var parameterCount = -1;
            System.Reflection.ConstructorInfo ctor = null;

            for (var i = 0; i < ctors.Length; i++)
            {
                var paramCount = ctors[i].GetParameters().Length;

                if (parameterCount < paramCount)
                {
                    ctor = ctors[i];
                    parameterCount = paramCount;
                }
            }

            // ctor stays null only when GetConstructors returned an empty array.
            if (ctor == null)
                throw new InvalidAdapterTypeException(Injection.SR.AdapterRegistryAdapterTypeMustHaveASingleConstructor);

            _constructor = new ConstructorEntry(ctor);
            // True when the chosen constructor's first parameter can hold a source instance. For
            // example, a constructor (IFoo, ILogger) with source Foo : IFoo gives true, while
            // (ILogger) gives false.
            _requiresAdaptedObject = _constructor.Parameters.Length > 0 && _constructor.Parameters[0].IsAssignableFrom(source);

            if (factory == null)
            {
                // With no dependencies factory, the only possible argument is the adapted object.
                // So a constructor (Foo) passes, while (Foo, ILogger) or () is rejected here
                // instead of failing later in CreateAdapter.
                if (_constructor.Parameters.Length > 1 || !_requiresAdaptedObject)
                    throw new InvalidAdapterTypeException(Injection.SR.AdapterRegistryAdapterTypeMustHaveASingleArgumentConstructorOrProvideADependenciesFactory);
            }

            _factory = factory;
            _init = init;
        }

        public object CreateAdapter(object adaptedObject)
        {
            object adapter;

            if (_factory == null)
                adapter = _constructor.InvokeSingleArgument(adaptedObject);
            else if (_requiresAdaptedObject)
                adapter = _factory.CreateWith(_constructor, adaptedObject);
            else
                adapter = _factory.CreateWith(_constructor, new object[0]);

            if (_init != null)
                _init(adapter);

            return adapter;
        }

    }

    public partial class FromTypeAdapterFactory<TSource, TTarget>: FromTypeAdapterFactory, IAdapterFactory<TSource, TTarget>
        where TSource : class
        where TTarget : class
    {
        public FromTypeAdapterFactory(Type adapterType)
            : this(adapterType, null, null)
        {
        }

        public FromTypeAdapterFactory(Type adapterType, DependenciesFactory factory, Action<TTarget> init)
            : base(typeof(TSource), typeof(TTarget), adapterType, factory, init == null ? (Action<object>) null : o => init((TTarget) o))
        {
        }

        public TTarget CreateAdapter(TSource adaptedObject)
        {
            // Going through the object overload means construction and init run once. The 'as'
            // cast yields null rather than throwing if the result is not a TTarget.
            return CreateAdapter((object) adaptedObject) as TTarget;
        }
    }
}
