/*
 * Adapts objects by handing each one to a caller-supplied delegate, reachable through both the
 * untyped and the typed CreateAdapter of the factory interface.
 */
using System;

namespace Infragistics.Models.Data.Adapters {
    internal class FromDelegateAdapterFactory<TSource, TTarget> : IAdapterFactory<TSource, TTarget> where TSource : class where TTarget : class {
        private readonly Func<TSource, TTarget> _factory;

        public FromDelegateAdapterFactory(Func<TSource, TTarget> factory) {
            this._factory = factory;
        }

        public object CreateAdapter(object adaptedObject) {
            // The cast to TSource throws InvalidCastException for an object of another type,
            // before the delegate ever runs.
            return this.CreateAdapter((TSource)adaptedObject);
        }

        public TTarget CreateAdapter(TSource adaptedObject) {
            return this._factory(adaptedObject);
        }
    }
}
