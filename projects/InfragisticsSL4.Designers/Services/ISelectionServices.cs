using System;
using System.Collections.Generic;
using Infragistics.Models.Data;

namespace Infragistics.Designers.Services
{
    /// <summary>
    /// The service providing access to the selected models and the selection operations.
    /// </summary>
    public interface ISelectionServices
    {
        /// <summary>
        /// Occurs when a selection has been changed.
        /// </summary>
        event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// Gets the set of selected models.
        /// </summary>
        HashSet<DataObject> Selection { get; }

        /// <summary>
        /// Gets a value indicating whether the selection is empty (i.e. has no elements).
        /// </summary>
        /// <value><c>True</c> if the selection is empty; otherwise, <c>false</c>.</value>
        bool IsSelectionEmpty { get; }

        /// <summary>
        /// Gets a value indicating whether the selection contains more than one element.
        /// </summary>
        /// <value><c>True</c> if the selection contains more than one element; otherwise, <c>false</c>.</value>
        bool IsMultipleSelection { get; }

        /// <summary>
        /// Gets a value indicating whether the selection contains only single element.
        /// </summary>
        /// <value><c>True</c> if the selection contains exactly one element; otherwise, <c>false</c>.</value>
        bool IsSingleSelection { get; }

        /// <summary>
        /// Determines whether the specified model is selected.
        /// </summary>
        /// <param name="model">The model to test.</param>
        /// <returns>
        /// <c>True</c> if a specified model is selected; otherwise, <c>false</c>.
        /// </returns>
        bool IsSelected(DataObject model);

        /// <summary>
        /// Selects the specified model to the current selection.
        /// </summary>
        /// <param name="model">The model to select.</param>
        void Select(DataObject model);

        /// <summary>
        /// Selects the specified models to the current selection.
        /// </summary>
        /// <param name="models">The models to select.</param>
        void Select(IEnumerable<DataObject> models);

        /// <summary>
        /// Unselects the specified model from the current selection.
        /// </summary>
        /// <param name="model">The model to unselect.</param>
        void Unselect(DataObject model);

        /// <summary>
        /// Unselects the specified models from the current selection.
        /// </summary>
        /// <param name="models">The models to unselect.</param>
        void Unselect(IEnumerable<DataObject> models);

        /// <summary>
        /// Selects the specified model and unselects all models in the current selection.
        /// </summary>
        /// <param name="model">The model to be the only one in the new selection.</param>
        void SelectOnly(DataObject model);

        /// <summary>
        /// Selects the specified models and unselects all models in the current selection.
        /// </summary>
        /// <param name="newSelection">The models to be the only ones in the new selection.</param>
        void SelectOnly(IEnumerable<DataObject> newSelection);

        /// <summary>
        /// Unselects all models.
        /// </summary>
        /// <returns>True if the selection operation succeeeds; otherwise, false.</returns>
        bool UnselectAll();
    }
}
