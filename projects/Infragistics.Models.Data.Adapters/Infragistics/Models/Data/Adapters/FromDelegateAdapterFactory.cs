/*
 * Wraps a caller-supplied delegate as an adapter factory, so both CreateAdapter overloads hand the
 * adapted object to that function and return whatever it produces.
 */
using System;

namespace Infragistics.Models.Data.Adapters
{
    internal class FromDelegateAdapterFactory<TSource, TTarget>
         : IAdapterFactory<TSource, TTarget>
        where TSource : class
        where TTarget : class
    {
        private readonly Func< TSource, TTarget > _factory;

        public FromDelegateAdapterFactory(Func< TSource, TTarget > factory)
        {
            _factory = factory;
        }

        public object CreateAdapter(object adaptedObject)
        {
            // The cast throws InvalidCastException when the object is not a TSource, while a null
            // passes through to the delegate unchanged.
            return CreateAdapter((TSource) adaptedObject);
        }

        public TTarget CreateAdapter(TSource adaptedObject)
        {
            return _factory(adaptedObject);
        }
    }
}
