/*
 * Adapts every object to one shared instance supplied at construction; both CreateAdapter
 * overloads ignore the adapted object and return that same instance, even when given null.
 */
namespace Infragistics.Models.Data.Adapters
{
    internal class FromSingletonAdapterFactory<TSource, TTarget> : IAdapterFactory<TSource, TTarget>
        where TSource : class
        where TTarget : class
    {
        /// <summary>
        /// Not checked for null, so a null here makes every CreateAdapter call return null.
        /// </summary>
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
