using System;
using System.Windows;

namespace Infragistics.Designers.Features
{
    /// <summary>
    /// Provides abstraction for rendering ContextMenu Control(s).
    /// </summary>
    public interface IContextMenuRenderer
    {
        /// <summary>
        /// Gets the instance of View element for Viewing the specified <see cref="ContextMenu"/>.
        /// </summary>
        /// <param name="contextMenu">The <see cref="ContextMenu" />.</param>
        /// <returns>Instance of type <see cref="IRenderedContextMenu"/>.</returns>
        IRenderedContextMenu GetViewFor(ContextMenu contextMenu);
    }

    /// <summary>
    /// Represents the contract of an rendered Context Menu.
    /// </summary>
    public interface IRenderedContextMenu
    {
        /// <summary>
        /// Gets the view associated with this instance.
        /// </summary>
        FrameworkElement View { get; }

        /// <summary>
        /// Occurs when this instance has been closed.
        /// </summary>
        event EventHandler<EventArgs> Closed;
    }
}
