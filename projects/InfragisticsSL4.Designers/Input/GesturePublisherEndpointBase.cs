using System;
using System.Windows;
using Infragistics.Designers.Layers;

namespace Infragistics.Designers.Input
{
    /// <summary>
    /// Provides a base for custom publisher endpoints.
    /// A publisher endpoint is responsible for dispatching gestures for a specific host.
    /// </summary>
    public abstract class GesturePublisherEndpointBase : GesturePublisherBase, IGesturePublisherEndpoint
    {
        #region Private Members

        /// <summary>
        /// Back field for the <see cref="Host"/> property.
        /// </summary>
        private readonly FrameworkElement _host;

        /// <summary>
        /// Backing field for the <see cref="IsMouseCapturedInternal"/> prperty
        /// </summary>
        private bool _isMouseCapturedInternal;

        #endregion
        #region Constructor

        protected GesturePublisherEndpointBase(FrameworkElement host)
        {
            this._host = host;
        }

        #endregion
        #region Event Implementation


        private EventHandler _lostMouseCapture;

        public override event EventHandler LostMouseCapture
        {
            add
            {
                _lostMouseCapture += value;
            }
            remove
            {
                _lostMouseCapture -= value;
            }
        }


        #endregion
        #region GesturePublisherBase Overrides

        /// <summary>
        /// Indicates whether this endpoint has captured the mouse.
        /// </summary>
        public override bool IsMouseCaptured
        {
            get { return IsMouseCapturedInternal; }
        }

        protected bool IsMouseCapturedInternal
        {
            get { return this._isMouseCapturedInternal; }
            set
            {
                if (this._isMouseCapturedInternal != value)
                {
                    // Lost-capture fires only on the change from true to false, with null event
                    // args and the endpoint as sender.
                    lock (this)
                    {
                        this._isMouseCapturedInternal = value;
                        if (!this._isMouseCapturedInternal && this._lostMouseCapture != null)
                        {
                            this._lostMouseCapture(this, null);
                        }
                    }
                }
            }
        }

        public override IGesturePublisherEndpoint GetPublisherEndpointForHost(FrameworkElement host)
        {
            // This endpoint serves only its own host, compared by reference; every other host gets
            // null.
            if (host != Host)
                return null;
            return this;
        }

        #endregion
        #region IGestureInputProducerEndpoint Members

        /// <summary>
        /// The host for this endpoint.
        /// </summary>
        public FrameworkElement Host
        {
            get { return this._host; }
        }

        #endregion
    }
}
