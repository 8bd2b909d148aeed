using System;
using System.Linq;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    /// <summary>
    /// Abstraction for a view element that can receive focus.
    /// </summary>
    /// <seealso cref="ViewElement.AsFocusable"/>
    public interface IFocusable
    {
        /// <summary>
        /// Attempts to focus the view.
        /// </summary>
        void Focus();

        /// <summary>
        /// Releases focus from the view.
        /// </summary>
        void ReleaseFocus();

        /// <summary>
        /// Occurs when the focus gets lost.
        /// </summary>
        event EventHandler<EventArgs> LostFocus;

        /// <summary>
        /// Occurs when the focus is gotten.
        /// </summary>
        event EventHandler<EventArgs> GotFocus;

    }
}
