/*
 * Merges several gesture publishers into one by subscribing to each publisher's NewGesture and
 * LostMouseCapture and re-raising them through its own events, keeping the original sender. Root
 * and IsEnabled set on the aggregator are copied to each publisher when it is added and again
 * whenever either value changes. Capture state and endpoint lookup are answered by asking the
 * publishers in the order they were added.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using Infragistics.Designers.Layers;
using System.Collections.ObjectModel;

namespace Infragistics.Designers.Input
{
    public class GestureAggregator : GesturePublisherBase
    {
        #region Private Members

        private EventHandler _lostMouseCapture;
        private readonly Collection<IGesturePublisher> _publishers;

        #endregion
        #region Constructors

        public GestureAggregator()
        {
            // The collection must exist before IsEnabled is set, because that setter calls
            // OnEnabledValueChanged, which loops over it.
            this._publishers = new Collection<IGesturePublisher>();
            this.IsEnabled = true;
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// A null publisher is ignored. A publisher added twice is stored and subscribed twice, so
        /// each of its gestures is re-raised twice.
        /// </summary>
        public void AddPublisher(IGesturePublisher publisher)
        {
            if (publisher != null)
            {
                publisher.NewGesture += OnNewGestureArrive;
                publisher.LostMouseCapture += OnLostMouseCapture;
                publisher.Root = this.Root;
                publisher.IsEnabled = this.IsEnabled;
                this._publishers.Add(publisher);
            }
        }

        public void RemovePublisher(IGesturePublisher publisher)
        {
            RemovePublisher(publisher, true);
        }

        /// <summary>
        /// Only a registered publisher is touched. The one-argument overload passes true, so it
        /// also disposes the publisher.
        /// </summary>
        public void RemovePublisher(IGesturePublisher publisher, bool dispose)
        {
            if (publisher != null && _publishers.Contains(publisher))
            {
                publisher.NewGesture -= OnNewGestureArrive;
                publisher.LostMouseCapture -= OnLostMouseCapture;
                publisher.Root = null;
                if (dispose)
                    publisher.Dispose();
                _publishers.Remove(publisher);
            }
        }

        #endregion
        #region GesturePublisherBase Overrides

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


        public override bool IsMouseCaptured
        {
            get
            {
                // Returns true on the first publisher that reports a capture, and false when none
                // is registered.
                foreach (IGesturePublisher publishedKVP in this._publishers)
                {
                    if (publishedKVP.IsMouseCaptured)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override IGesturePublisherEndpoint GetPublisherEndpointForHost(FrameworkElement host)
        {
            if (host == null)
                return null;

            // The first publisher that returns a non-null endpoint wins.
            foreach (IGesturePublisher pub in this._publishers)
            {
                IGesturePublisherEndpoint ret = pub.GetPublisherEndpointForHost(host);
                if (ret != null)
                    return ret;
            }
            return null;
        }


        public override void Dispose()
        {
            // Loops over a copy because RemovePublisher removes items from _publishers during the
            // loop.
            foreach (IGesturePublisher publisher in new List<IGesturePublisher>(_publishers))
            {
                publisher.Dispose();
                this.RemovePublisher(publisher);
            }
        }

        protected override void OnRootValueChanged()
        {
            base.OnRootValueChanged();

            foreach (IGesturePublisher publisher in _publishers)
            {
                publisher.Root = Root;
            }
        }

        protected override void OnEnabledValueChanged()
        {
            base.OnEnabledValueChanged();

            foreach (IGesturePublisher publisher in _publishers)
            {
                publisher.IsEnabled = IsEnabled;
            }
        }

        #endregion
        #region Event Handlers

        /// <summary>
        /// Forwards the same args object, so a Handled flag set by subscribers is seen by the
        /// raising publisher. Once Handled is true, it cannot be reset.
        /// </summary>
        protected virtual void OnNewGestureArrive(object sender, UserInputEventArgs e)
        {
            this.RaiseNewGesture(sender, e);
        }

        /// <summary>
        /// Passes on the original sender, not the aggregator.
        /// </summary>
        void OnLostMouseCapture(object sender, EventArgs e)
        {
            if (_lostMouseCapture != null)
            {
                _lostMouseCapture(sender, e);
            }
        }

        #endregion
    }
}
