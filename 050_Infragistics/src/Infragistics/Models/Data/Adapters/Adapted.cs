/*
 * Returned by AdapterRegistry.Adapt for one source type. To hands off to AdaptTo for a single
 * target type, while With registers one adapter class under every interface it implements.
 */
using System;

namespace Infragistics.Models.Data.Adapters
{
    public class Adapted<TSource> : IAdapted<TSource> where TSource : class
    {
        private readonly AdapterRegistry _registry;

        internal Adapted(AdapterRegistry registry)
        {
            _registry = registry;
        }

        public IAdaptTo<TSource, TTarget> To<TTarget>() where TTarget : class
        {
            return new AdaptTo<TSource, TTarget>(_registry);
        }

        public IAdapterRegistry With<TAdapter>(Action<TAdapter> init = null)
        {
            var adapter = new FromTypeAdapterFactory(typeof (TSource), typeof (TAdapter), typeof (TAdapter), _registry.DependenciesFactory, init != null ? o => init((TAdapter) o) : (Action<object>) null);
            // One shared factory instance is filed under each interface GetInterfaces reports,
            // inherited ones included; a TAdapter with no interfaces registers nothing.
            foreach (Type implementedInterface in typeof(TAdapter).GetInterfaces())
            {
                _registry.InnerRegisterAdapter(typeof (TSource), implementedInterface, typeof (TSource), adapter);
            }

            return _registry;
        }
    }
}
