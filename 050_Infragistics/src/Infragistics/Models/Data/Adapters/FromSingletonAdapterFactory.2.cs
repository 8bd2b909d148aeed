/*
 * Answers every adapter request with one preset instance, whatever object is being adapted.
 */
namespace Infragistics.Models.Data.Adapters {
    internal class FromSingletonAdapterFactory<TSource, TTarget> : IAdapterFactory<TSource, TTarget> where TSource : class where TTarget : class {
        private readonly TTarget _singleton;

        public FromSingletonAdapterFactory(TTarget singleton) {
            this._singleton = singleton;
        }

        /// <summary>
        /// The argument is never examined, so null or an object of any type gets the same
        /// singleton.
        /// </summary>
        public object CreateAdapter(object adaptedObject) {
            return this._singleton;
        }

        public TTarget CreateAdapter(TSource adaptedObject) {
            return this._singleton;
        }
    }
}
