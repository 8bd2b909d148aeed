using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using Infragistics.Designers.Input;

namespace Infragistics.Designers.Layers
{
    /// <summary>
    /// Provides contract for classes that are capable of receiving user input gestures and capturing
    /// user input to particular tools. Implementing classes are directly derived from WPF's types such
    /// as <see cref="UserControl"/> or <see cref="InkCanvas"/>.
    /// </summary>
    public interface IInputCaptureLayer : IInternalLayer
    {
        /// <summary>
        /// Occurs when new user input gesture is reported.
        /// </summary>
        event EventHandler<UserInputEventArgs> NewGesture;

        /// <summary>
        /// Occurs when <b>Layer</b> not longer has mouse captured.
        /// </summary>
        event EventHandler LayerLostMouseCapture;

        /// <summary>
        /// Registeres a publisher of user-input gestures as child publisher to this instance.
        /// </summary>
        /// <param name="publisher"><see cref="IGesturePublisher"/> whose publications should be taken into account.</param>
        void AddPublisher(IGesturePublisher publisher);

        /// <summary>
        /// Gets an <see cref="IGesturePublisherEndpoint"/> that is placed in current renderer's host and
        /// can raise gestures based on keyboard input.
        /// </summary>
        IGesturePublisherEndpoint BuildKeyboardOnlyGesturePublisher();

        /// <summary>
        /// Releases mouse capture from this instance.
        /// </summary>
        void ReleaseMouseCapture();

        /// <summary>
        /// Gets or sets whether new user-input gestures should be raised.
        /// </summary>
        bool IsHitTestVisible { get; set; }

        /// <summary>
        /// Unregisters a publisher of user-input gestures.
        /// </summary>
        /// <param name="publisher"><see cref="IGesturePublisher"/> for which user input gestures must not be raised anymore.</param>
        void RemovePublisher(IGesturePublisher publisher);

        /// <summary>
        /// Unregisters a publisher of user-input gestures.
        /// </summary>
        /// <param name="publisher"><see cref="IGesturePublisher"/> for which user input gestures must not be raised anymore.</param>
        /// <param name="dispose">A value indicating whether the publisher should be disposed.</param>
        void RemovePublisher(IGesturePublisher publisher, bool dispose);

        /// <summary>
        /// Gets whether mouse is currently captured.
        /// </summary>
        bool HasMouseCaptured { get; }

        /// <summary>
        /// Makes the layer active.
        /// </summary>
        void Activate();

        /// <summary>
        /// Deactivate the layer.
        /// </summary>
        void Deactivate();

        /// <summary>
        /// Gets or sets the state of the layer - indicates if the layer is active or in the background.
        /// </summary>
        bool IsActive { get; set; }

        /// <summary>
        /// Sets the keyboard focus on the layer.
        /// </summary>
        /// <returns><b>true</b> if the layer has gotten the focus; otherwise <b>false</b>.</returns>
        bool Focus();
    }
}
