using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Infragistics.Designers.Input;

namespace Infragistics.Designers.Layers
{
    /// <summary>
    /// Provides contract for building instances of <see cref="IGesturePublisher"/> for arbitrary hosts.
    /// </summary>
    public interface IGesturePublisher
    {
        /// <summary>
        /// Occurs when new user input gesture is reported.
        /// </summary>
        event EventHandler<UserInputEventArgs> NewGesture;

        /// <summary>
        /// Occurs when the publisher lost mouse capture.
        /// </summary>
        event EventHandler LostMouseCapture;

        /// <summary>
        /// Gets or sets whether this instance is enabled.
        /// </summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// Gets whether this instance has currently captured the mouse.
        /// </summary>
        bool IsMouseCaptured { get; }

        /// <summary>
        /// Gets or sets the identity of an object that should serve as an indicator
        /// for the gesture position. Implementing types can override position-returning
        /// methods to take advantage of this feature.
        /// </summary>
        UIElement Root { get; set; }

        /// <summary>
        /// When implemented by derived types, builds new publishers that wraps common collection.
        /// </summary>
        /// <param name="host">host for the publisher endpoint</param>
        /// <returns>Instance of newly built publisher.</returns>
        IGesturePublisherEndpoint GetPublisherEndpointForHost(FrameworkElement host);

        /// <summary>
        /// Releases all resources (event subscriptions, handlers and other references) that are bound to this instance.
        /// </summary>
        void Dispose();
    }

    /// <summary>
    /// Provides contract for publishers that are tied to *Host* instances and are capable of
    /// raising <see cref="UserInputEventArgs"/> in a form that is transparent to concrete designer's implementation.
    /// </summary>
    public interface IGesturePublisherEndpoint : IGesturePublisher
    {
        /// <summary>
        /// Gets arbitrary UI element that is serving as the <i>Host</i> for that gesture publisher.
        /// </summary>
        FrameworkElement Host { get; }
    }
}
