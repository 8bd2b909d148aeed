using System;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// A provider of pooled adorners: it hands out the adorners it shows and takes them back when
    /// they are disposed.
    /// </summary>
    public interface IReusableAdornerProvider
    {
        DesignerServices Services { get; }

        /// <summary>The adorners handed out and not yet disposed.</summary>
        IList<IReusableAdorner> ActiveAdorners { get; }

        void NotifyAdornerDisposed(IReusableAdorner adorner);

        event EventHandler<AdornerProviderEventArgs> AdornerAdded;

        event EventHandler<AdornerProviderEventArgs> AdornerRemoved;
    }
}
