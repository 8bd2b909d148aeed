using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    /// <summary>
    /// Represents a root-level container.
    /// </summary>
    public interface IRootContainer
    {
        /// <summary>
        /// Gets the container.
        /// </summary>
        IContainer Container
        {
            // The container is exposed read-only; changes go through the lifecycle methods below.
            get;
        }

        /// <summary>
        /// Gets whether the current state is an origin (zoomed-closest) one.
        /// </summary>
        bool EditAtOrigin
        {
            // True only for the zoomed-closest state.
            get;
        }

        /// <summary>
        /// Initializes the container.
        /// </summary>
        /// <param name="services">The <see cref="ViewDesignerServices"/>.</param>
        /// <param name="originalKeyFrame">The original <see cref="KeyFrame"/>.</param>
        /// <param name="isUndoRedo">Whether the call is part of an Undo/Redo operation.</param>
        void Initialize(ViewDesignerServices services, KeyFrame originalKeyFrame, bool isUndoRedo);

        /// <summary>
        /// Resume the initialized container.
        /// </summary>
        /// <param name="services">The <see cref="ViewDesignerServices"/>.</param>
        /// <param name="isUndoRedo">Whether the call is part of an Undo/Redo operation.</param>
        void Resume(ViewDesignerServices services, bool isUndoRedo);

        /// <summary>
        /// Suspends the initialized container.
        /// </summary>
        /// <param name="services">The <see cref="ViewDesignerServices"/>.</param>
        /// <param name="isUndoRedo">Whether the call is part of an Undo/Redo operation.</param>
        void Suspend(ViewDesignerServices services, bool isUndoRedo);

        /// <summary>
        /// Disposes the container.
        /// </summary>
        /// <param name="services">The <see cref="ViewDesignerServices"/>.</param>
        /// <param name="isUndoRedo">Whether the call is part of an Undo/Redo operation.</param>
        void Dispose(ViewDesignerServices services, bool isUndoRedo);

        /// <summary>
        /// Determines whether an element can be left-clicked-selected.
        /// </summary>
        /// <param name="element">The element in question.</param>
        /// <returns>True if the element can be selected, false otherwise.</returns>
        bool IsSelectable(ViewElement element);

        /// <summary>
        /// Determines whether an element can be right-clicked-selected
        /// </summary>
        /// <param name="element">The element in question.</param>
        /// <returns>True if the element can be selected, false otherwise.</returns>
        bool IsRightClickSelectable(ViewElement element);
    }
}
