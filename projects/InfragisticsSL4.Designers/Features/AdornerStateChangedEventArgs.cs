using System;
using System.Windows;

namespace Infragistics.Designers.Features
{
    /// <summary>
    /// Arguments for the IAdorner.AdornerStateChanged event. 
    /// Contains the new value of the IAdorner.AdornerState property.
    /// </summary>
    public class AdornerStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructs a new instance of AdornerStateChangedEventArgs.
        /// </summary>
        /// <param name="newAdornerState">The new state of the IAdorner.AdornerState property.</param>
        public AdornerStateChangedEventArgs( Visibility newAdornerState )
        {
            // The value is stored as given, with no comparison against the adorner's current
            // state, so a notice can carry an unchanged visibility.
            this.NewAdornerState = newAdornerState;
        }

        /// <summary>
        /// The new state of the IAdorner.AdornerState property.
        /// </summary>
        public Visibility NewAdornerState { get; private set; }
    }
}
