using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Documents.Adorners;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    /// <summary>
    /// Provider that aggregates the adorners of two providers
    /// </summary>
    public class AggregatedAdornerProvider : IReusableAdornerProvider
    {
        private readonly DesignerServices _services;
        private readonly IReusableAdornerProvider _left;
        private readonly IReusableAdornerProvider _right;
        private readonly AggregatedCollection _adorners;

        /// <summary>        
        ///Constructor
        /// </summary>
        /// <param name="services"><see cref="DesignerServices"/> instance representing the designer.</param>
        /// <param name="left">First provider of <see cref="IReusableAdorner"/> instances.</param>
        /// <param name="right">Second provider of <see cref="IReusableAdorner"/> instances.</param>
        public AggregatedAdornerProvider(DesignerServices services, IReusableAdornerProvider left, IReusableAdornerProvider right)
        {
            this._services = services;
            this._left = left;
            this._right = right;

            // Events from either provider are raised again with this provider as sender. The event
            // args are passed on unchanged.
            this._left.AdornerAdded += this.OnAdornerAdded;
            this._right.AdornerAdded += this.OnAdornerAdded;
            this._left.AdornerRemoved += this.OnAdornerRemoved;
            this._right.AdornerRemoved += this.OnAdornerRemoved;
            // Wraps the list instances returned at this moment without copying them. Items added
            // to those lists later are seen. A provider that later returns a different list
            // instance is not.
            this._adorners = new AggregatedCollection(this._left.ActiveAdorners, this._right.ActiveAdorners);
        }

        /// <summary>
        /// Gets a reference to the <see cref="DesignerServices"/> instance associated with the current designer instance.
        /// </summary>
        public DesignerServices Services
        {
            get { return this._services; }
        }

        /// <summary>
        /// Gets the adorners provided by the current instance.
        /// </summary>
        public IList<IReusableAdorner> ActiveAdorners
        {
            get { return this._adorners; }
        }
        
        public void NotifyAdornerDisposed(IReusableAdorner adorner)
        {
            return;
        }
        private void OnAdornerRemoved(object sender, AdornerProviderEventArgs e)
        {
            // Copying the handler to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            EventHandler<AdornerProviderEventArgs> adornerRemovedHandler = this.AdornerRemoved;
            if (adornerRemovedHandler != null)
            {
                adornerRemovedHandler(this, e);
            }
        }

        private void OnAdornerAdded(object sender, AdornerProviderEventArgs e)
        {
            EventHandler<AdornerProviderEventArgs> adornerAddedHandler = this.AdornerAdded;
            if (adornerAddedHandler != null)
            {
                adornerAddedHandler(this, e);
            }
        }

        public event EventHandler<AdornerProviderEventArgs> AdornerAdded;

        public event EventHandler<AdornerProviderEventArgs> AdornerRemoved;

        #region Private helper classes

        /// <summary>
        /// Implements a read-only <see cref="IList{T}"/> based on two existing lists of the same item type.
        /// </summary>
        /// <remarks>This collection can no be changed. Just iterated over.</remarks>
        private class AggregatedCollection : IList<IReusableAdorner>
        {
            /// <summary>
            /// Items are ordered as all left items followed by all right items. Count and indexes
            /// are computed from both lists on every call.
            /// </summary>
            private readonly IList<IReusableAdorner> _right;
            private readonly IList<IReusableAdorner> _left;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="left">Left list.</param>
            /// <param name="right">Right list.</param>
            public AggregatedCollection(IList<IReusableAdorner> left, IList<IReusableAdorner> right)
            {
                this._left = left;
                this._right = right;
            }

            public int Count
            {
                get { return this._left.Count + this._right.Count; }
            }

            public bool IsReadOnly
            {
                get { return true; }
            }

            public IReusableAdorner this[int index]
            {
                // With 3 items on the left, index 4 maps to right[1] and index 1 maps to left[1].
                // An index at or past Count is passed to the right list's indexer, and a negative
                // index to the left list's.
                get
                {
                    //Access value passed the first list
                    int item = index - this._left.Count;

                    //If index is positive, get value from the second list.
                    //Otherwise negative index will be passed to first list.
                    if (item >= 0)
                        return this._right[item];

                    return this._left[index];
                }
                set { throw new NotSupportedException(); }
            }

            public IEnumerator<IReusableAdorner> GetEnumerator()
            {
                for (int i = 0; i < this._left.Count; i++)
                {
                    yield return this._left[i];
                }

                for (int i = 0; i < this._right.Count; i++)
                {
                    yield return this._right[i];
                }
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            public void Add(IReusableAdorner item)
            {
                throw new NotSupportedException();
            }

            public void Clear()
            {
                throw new NotSupportedException();
            }

            public bool Contains(IReusableAdorner item)
            {
                return this._left.Contains(item) || this._right.Contains(item);
            }

            /// <summary>
            /// List&lt;T&gt; construction, and so Enumerable.ToList and ToArray, call CopyTo when
            /// given an ICollection&lt;T&gt;. Here that throws, so copy this collection by
            /// enumerating it.
            /// </summary>
            public void CopyTo(IReusableAdorner[] array, int arrayIndex)
            {
                throw new NotSupportedException();
            }

            public bool Remove(IReusableAdorner item)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// The left list is searched first, so an item held by both lists reports its left
            /// index. With 3 items on the left, right index 2 is returned as 5.
            /// </summary>
            public int IndexOf(IReusableAdorner item)
            {
                int index = this._left.IndexOf(item);

                if (index >= 0)
                    return index;

                int rightIndex = this._right.IndexOf(item);

                if (rightIndex >= 0)
                    return rightIndex + this._left.Count;

                return -1;
            }

            public void Insert(int index, IReusableAdorner item)
            {
                throw new NotSupportedException();
            }

            public void RemoveAt(int index)
            {
                throw new NotSupportedException();
            }
        }

        #endregion
    }
}
