using System;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// Represents a pool of <see cref="IReusableAdorner"/>s that can be reused.
    /// </summary>
    /// <typeparam name="T">The kind of adorner of the pool.</typeparam>
    public class AdornerPool<T> where T : class, IReusableAdorner
    {
        /// <summary>
        /// Used as a stack: slots below _poolCount hold idle adorners, slots above are stale and
        /// never read.
        /// </summary>
        private readonly T[] _pool;
        private readonly Func<T> _createAdorner;
        /// <summary>
        /// Count of idle adorners; stays between zero and the pool length.
        /// </summary>
        private int _poolCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="AdornerPool&lt;T&gt;"/> type.
        /// </summary>
        /// <param name="poolSize">The maximum size of the pool</param>
        /// <param name="createAdorner">A function to call whenever a new adorner must be created.</param>
        public AdornerPool(int poolSize, Func<T> createAdorner)
        {
            this._pool = new T[poolSize];
            this._createAdorner = createAdorner;
        }

        /// <summary>
        /// Adds the specified adorner to the pool if there is room for it.
        /// </summary>
        /// <param name="selection">The adorner to add to the pool.</param>
        public void AddToPool(T selection)
        {
            // When the pool is full the adorner is dropped rather than stored, so the pool never
            // grows past its initial size.
            if (this._poolCount < this._pool.Length)
            {
                // The linear scan prevents the same instance being pooled twice, which would hand
                // one adorner to two owners. The cost is linear in the pool size, which is small.
                for (int i = 0; i < this._poolCount; i++)
                {
                    if (this._pool[i] == selection)
                        return;
                }
                this._pool[this._poolCount++] = selection;
            }
        }

        /// <summary>
        /// Gets the next available adorner from the pool or calls the <see cref="Func&lt;T&gt;"/> provided on initialization in order to create one.
        /// </summary>
        /// <returns></returns>
        public T GetAdorner()
        {
            if (this._poolCount > 0)
                return this._pool[--this._poolCount];

            // An empty pool always falls back to the factory, so GetAdorner never returns a pooled
            // null unless the factory does.
            return this._createAdorner();
        }
    }
}
