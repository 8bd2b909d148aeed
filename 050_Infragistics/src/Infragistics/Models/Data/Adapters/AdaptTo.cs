/*
 * Second step of fluent registration, reached through Adapted.To. Each With overload wraps its
 * argument in an adapter factory and files it in the shared registry under TTarget, keyed by
 * source type TSource. It then returns the registry so calls can chain. Registering goes through
 * InnerRegisterAdapter, which first defreezes the registry, or throws in strict mode.
 */
using System;

namespace Infragistics.Models.Data.Adapters
{
    public class AdaptTo<TSource, TTarget> : IAdaptTo<TSource, TTarget>
        where TSource : class
        where TTarget : class
    {
        private readonly AdapterRegistry _registry;

        internal AdaptTo(AdapterRegistry registry)
        {
            _registry = registry;
        }

        public IAdapterRegistry With<TAdapter>(Action<TAdapter> init = null) where TAdapter : TTarget
        {
            // The init callback is typed to TAdapter, so it is wrapped in a lambda that casts each
            // created TTarget back to TAdapter; a null init stays null.
            _registry.InnerRegisterAdapter<TSource, TTarget>(typeof(TSource), new FromTypeAdapterFactory<TSource, TTarget>(typeof (TAdapter), _registry.DependenciesFactory, init != null ? o => init((TAdapter) o) : (Action<TTarget>) null));
            return _registry;
        }

        public IAdapterRegistry With(IAdapterFactory<TSource, TTarget> factory)
        {
            _registry.InnerRegisterAdapter<TSource, TTarget>(typeof(TSource), factory);
            return _registry;
        }

        public IAdapterRegistry With(TTarget singletonAdapter)
        {
            _registry.InnerRegisterAdapter<TSource, TTarget>(typeof (TSource), new FromSingletonAdapterFactory<TSource, TTarget>(singletonAdapter));
            return _registry;
        }

        public IAdapterRegistry With(Func<TSource, TTarget> factory)
        {
            _registry.InnerRegisterAdapter<TSource, TTarget>(typeof (TSource), new FromDelegateAdapterFactory<TSource, TTarget>(factory));
            return _registry;
        }
    }
}
