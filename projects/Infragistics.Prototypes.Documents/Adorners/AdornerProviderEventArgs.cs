using System;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// Event arguments for the <see cref="IReusableAdornerProvider"/> events.
    /// </summary>
    public class AdornerProviderEventArgs : EventArgs
    {
        /// <summary>
        /// Refers to the adorner that was added or removed. It is stored as the interface type so
        /// both control and user control adorners can be reported.
        /// </summary>
        private readonly IReusableAdorner _adorner;

        /// <summary>
        /// Creates a new instance of an  <see cref="AdornerProviderEventArgs"/>.
        /// </summary>
        /// <param name="adorner">The adorner that the event refers to.</param>
        public AdornerProviderEventArgs(IReusableAdorner adorner)
        {
            this._adorner = adorner;
        }

        /// <summary>
        /// The adorner that has been added or removed.
        /// </summary>
        public IReusableAdorner Adorner
        {
            get { return this._adorner; }
        }
    }
}
