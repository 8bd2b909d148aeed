/*
 * An adapter factory that ignores the adapted object and returns the one instance given at
 * construction from both overloads, so every caller shares that adapter.
 */
namespace Infragistics.Models.Data.Adapters
{
    internal class FromSingletonAdapterFactory<TSource, TTarget>
         : IAdapterFactory<TSource, TTarget>
        where TSource : class
        where TTarget : class
    {
        private readonly TTarget _singleton;

        public FromSingletonAdapterFactory(TTarget singleton)
        {
            _singleton = singleton;
        }

        public object CreateAdapter(object adaptedObject)
        {
            return _singleton;
        }
        
        public TTarget CreateAdapter(TSource adaptedObject)
        {
            return _singleton;
        }
    }
}
