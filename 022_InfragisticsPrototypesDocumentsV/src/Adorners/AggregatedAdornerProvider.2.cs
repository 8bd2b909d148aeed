/*
 * Combines two reusable adorner providers into one. Adorner added and removed events from either
 * inner provider are raised again with this provider as the sender. ActiveAdorners is a read-only
 * view that lists the left provider's adorners first and then the right's. The view keeps the two
 * list objects the inner providers returned when this provider was constructed, so Count, indexing
 * and enumeration read those lists each time they are called.
 */
using System.Collections;
using System.Collections.Generic;
using Infragistics.Controls.Interactions;
using Infragistics.Designers.Input;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using System;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public class AggregatedAdornerProvider : IReusableAdornerProvider
    {
        private readonly DesignerServices _services;
        private readonly IReusableAdornerProvider _left;
        private readonly IReusableAdornerProvider _right;
        private readonly AggregatedCollection _adorners;

        public AggregatedAdornerProvider(
            DesignerServices services,
            IReusableAdornerProvider left,
            IReusableAdornerProvider right)
        {
            _services = services;
            _left = left;
            _right = right;

            // The same handler is attached to both inner providers, so listeners get one stream of
            // events with no sign of which side raised each one.
            _left.AdornerAdded += OnAdornerAdded;
            _right.AdornerAdded += OnAdornerAdded;

            _left.AdornerRemoved += OnAdornerRemoved;
            _right.AdornerRemoved += OnAdornerRemoved;

            // The lists are read once, here. If an inner provider later returns a different list
            // object from ActiveAdorners, this view still reads the original one.
            _adorners = new AggregatedCollection(_left.ActiveAdorners, _right.ActiveAdorners);
        }

        public DesignerServices Services
        {
            get { return _services; }
        }

        public IList<IReusableAdorner> ActiveAdorners
        {
            get { return _adorners; }
        }

        public void NotifyAdornerDisposed(IReusableAdorner adorner)
        {
        }

        public event EventHandler<AdornerProviderEventArgs> AdornerAdded;
        public event EventHandler<AdornerProviderEventArgs> AdornerRemoved;

        /// <summary>
        /// The event args are passed on unchanged; only the sender is replaced by this provider.
        /// </summary>
        private void OnAdornerRemoved(object sender, AdornerProviderEventArgs e)
        {
            // With no subscribers the event is dropped, so an inner notification raised before
            // anyone subscribes is not replayed later.
            if (this.AdornerRemoved != null)
            {
                this.AdornerRemoved(this, e);
            }
        }

        private void OnAdornerAdded(object sender, AdornerProviderEventArgs e)
        {
            if (this.AdornerAdded != null)
            {
                this.AdornerAdded(this, e);
            }
        }

        /// <summary>
        /// Read-only concatenation of two lists. Every member that would change contents throws,
        /// and reads are passed through to the inner lists.
        /// </summary>
        private class AggregatedCollection : IList<IReusableAdorner>
        {
            private readonly IList<IReusableAdorner> _right;
            private readonly IList<IReusableAdorner> _left;

            public AggregatedCollection(IList<IReusableAdorner> left, IList<IReusableAdorner> right)
            {
                _left = left;
                _right = right;
            }

            public int Count
            {
                // The total is recomputed on each call, so it follows whatever the inner lists
                // hold at that moment.
                get { return _left.Count + _right.Count; }
            }

            public bool IsReadOnly
            {
                get { return true; }
            }

            public IReusableAdorner this[int index]
            {
                get 
                {
                    // Example: with 3 left items and 2 right, index 4 gives diff 1 and returns
                    // _right[1], while index 2 gives diff -1 and returns _left[2]. A negative or
                    // too-large index is passed on to an inner list's indexer.
                    var diff = index - _left.Count;
                    return diff >= 0 ? _right[diff] : _left[index];
                }

                set
                {
                    throw new NotSupportedException();
                }
            }

            public System.Collections.Generic.IEnumerator<IReusableAdorner> GetEnumerator()
            {
                // Count is read on every step, so the loops go by the list's size while
                // enumeration is in progress.
                for (var i = 0; i < _left.Count; i++)
                {
                    yield return _left[i];
                }

                for (var i = 0; i < _right.Count; i++)
                {
                    yield return _right[i];
                }
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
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
                // Checks the left list first; the right list is searched only if the item is not
                // found on the left.
                return _left.Contains(item) || _right.Contains(item);
            }

            public void CopyTo(IReusableAdorner[] array, int arrayIndex)
            {
                // Copying is not supported either, so callers must enumerate or index to get the
                // items.
                throw new NotSupportedException();
            }

            public bool Remove(IReusableAdorner item)
            {
                throw new NotSupportedException();
            }

            public int IndexOf(IReusableAdorner item)
            {
                // The left list is searched first, so an item found there wins; an index from the
                // right list is its position in that list offset by the left count.
                var index = _left.IndexOf(item);
                if (index >= 0)
                {
                    return index;
                }

                var rightIndex = _right.IndexOf(item);
                // Example: with 3 left items, an item at right position 1 is reported at index 4,
                // which the indexer maps back to _right[1].
                return rightIndex >= 0 ? rightIndex + _left.Count : -1;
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
    }
}
