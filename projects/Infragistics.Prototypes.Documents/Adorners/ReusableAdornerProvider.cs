using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Designers.Features;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// An adorner provider that shows one pooled adorner per activation. Disposed adorners come
    /// back through NotifyAdornerDisposed and are reused by the next activation.
    /// </summary>
    public abstract class ReusableAdornerProvider<T> : AdornerProvider, IReusableAdornerProvider
        where T : class, IReusableAdorner
    {
        private const int DefaultPoolSize = 4;

        private readonly DesignerServices _services;
        private readonly AdornerPool<T> _pool;
        private readonly List<IReusableAdorner> _activeAdorners = new List<IReusableAdorner>();

        /// <summary>The pool the provider takes its adorners from and returns them to.</summary>
        protected AdornerPool<T> Pool { get { return _pool; } }

        protected ReusableAdornerProvider(DesignerServices services)
            : this(services, DefaultPoolSize)
        {
        }

        protected ReusableAdornerProvider(DesignerServices services, int poolSize)
        {
            _services = services;
            _pool = new AdornerPool<T>(poolSize, CreatePooledAdorner);
        }

        public event EventHandler<AdornerProviderEventArgs> AdornerAdded;

        public event EventHandler<AdornerProviderEventArgs> AdornerRemoved;

        public DesignerServices Services { get { return _services; } }

        public IList<IReusableAdorner> ActiveAdorners { get { return _activeAdorners; } }

        /// <summary>Makes a new adorner when the pool is empty.</summary>
        protected abstract T CreatePooledAdorner();

        public override void Activate(DataObject model, FrameworkElement visual)
        {
            Adorners.Clear();
            T adorner = _pool.GetAdorner();
            adorner.Configure(model, visual);
            Adorners.Add(adorner);
            _activeAdorners.Add(adorner);
            var handler = AdornerAdded;
            if (handler != null) handler(this, new AdornerProviderEventArgs(adorner));
        }

        public void NotifyAdornerDisposed(IReusableAdorner adorner)
        {
            Adorners.Remove(adorner);
            _activeAdorners.Remove(adorner);
            _pool.AddToPool((T)adorner);
            var handler = AdornerRemoved;
            if (handler != null) handler(this, new AdornerProviderEventArgs(adorner));
        }
    }
}
