using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Designers.Features;
using Infragistics.Models.Data;

namespace Infragistics.Designers.Services
{
    /// <summary>
    /// Provides contract for context menu service.
    /// </summary>
    public interface IContextMenuService
    {
        /// <summary>
        /// Gets whether at least one <see cref="ContextMenu"/> is provided for specified data <paramref name="model"/>.
        /// </summary>
        /// <param name="model">A data model for which presence of a context menu is verified.</param>
        /// <returns>True if such provider exists; false, otherwise.</returns>
        bool HasContextMenu(DataObject model);

        /// <summary>
        /// Gets whether any context menu of this instance is open.
        /// </summary>
        /// <returns>True if there's at least one context menu which is open; false, otherwise.</returns>
        bool IsAnyContextMenuOpen();

        /// <summary>
        /// Close all open context menus of this service.
        /// </summary>
        void CleanAllContextMenus();

        /// <summary>
        /// Triggers a context menu for specified data model(s) in specified position.
        /// </summary>
        /// <param name="model">A data model for which context menu needs to be shown.</param>
        /// <param name="position">Position of the new menu in the host's coordinate space. If not specified, currently last mouse position will be used.</param>
        void ShowContextMenu(IEnumerable<DataObject> model, Point? position);

        /// <summary>
        /// Triggers a context menu for specified data model(s) in the last mouse position.
        /// </summary>
        /// <param name="model">A data model for which context menu needs to be shown.</param>
        void ShowContextMenu(IEnumerable<DataObject> model);

        /// <summary>
        /// Registers a context menu provider for specified data model.
        /// </summary>
        /// <param name="model">A data model for which <paramref name="provider"/> is kept up.</param>
        /// <param name="provider">A context menu provider for specified <paramref name="model"/>.</param>
        void RegisterContextMenu(DataObject model, ContextMenuProvider provider);

        /// <summary>
        /// Unregisters a context menu provider for specified data model.
        /// </summary>
        /// <param name="model">A data model for which <paramref name="provider"/> is not kept up anymore.</param>
        /// <param name="provider">A context menu provider for specified <paramref name="model"/>.</param>
        void UnregisterContextMenu(DataObject model, ContextMenuProvider provider);

        /// <summary>
        /// Gets the current active context menu of this service.
        /// </summary>
        ContextMenu ActiveContextMenu { get; }

        /// <summary>
        /// Raised when a active context menu has been closed.
        /// </summary>
        event EventHandler MenuClosed;
    }
}
