using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Models.Data;

namespace Infragistics.Designers.Layers
{
    /// <summary>
    /// <strong>ModelViewLayer</strong> is a specialized <see cref="IInternalLayer"/> that can present models using provided
    /// <see cref="IViewRenderer"/> objects.
    /// </summary>
    public interface IModelViewLayer : IInternalLayer, IDisposable
    {
        /// <summary>
        /// Gets the associated view for data item.
        /// </summary>
        /// <param name="item">data item.</param>
        /// <returns>Instance of type <see cref="UIElement"/> or 'null'.</returns>
        UIElement GetViewFor(DataObject item);

        /// <summary>
        /// Adds a new model to be presented. Underlying subsystems will queue the task of creating new visual objects.
        /// </summary>
        /// <param name="item"><strong>DataObject</strong> to be presented by underlying view.</param>
        bool AddItem(DataObject item);

        /// <summary>
        /// Removes a previously specified model from queue of presented models. Underlying subsystems will queue the task of removing corresponding visual objects.
        /// </summary>
        /// <param name="item">Model that has been earlier added with <see cref="AddItem"/>.</param>
        bool RemoveItem(DataObject item);

        /// <summary>
        /// Gets whether this instance contains the specified model.
        /// </summary>
        /// <param name="item"><see cref="DataObject"/> that is searched for in this instance.</param>
        /// <returns>True if <paramref name="item"/> is found; false, otherwise.</returns>
        bool Contains(DataObject item);

        /// <summary>
        /// Gets the topmost model that is placed at given position.
        /// </summary>
        /// <param name="hostPosition">Position to examine, in <see cref="IVisualStructureBuilder.DesignerRootVisual"/>'s coordinate system.</param>
        /// <returns>Instance of <see cref="DataObject"/> or null.</returns>
        DataObject GetTopmostModelAt(Point hostPosition);

        /// <summary>
        /// Finds all (top- and bottom-level) UIElements of this instance which are present at the given position.
        /// </summary>
        /// <param name="hostPosition">Position to examine, in host's coordinate system.</param>
        /// <param name="branch">UIElement indicating a branch where to hit-test. Can be null, in which case the whole visual tree is hit-tested.</param>
        /// <returns>The collection of found UIElements, or an empty collection if no element was found at the given position.</returns>
        IEnumerable<UIElement> HitTest(Point hostPosition, UIElement branch);

        /// <summary>
        /// Finds all (top- and bottom-level) UIElements of this instance which are present at the given position.
        /// </summary>
        /// <param name="hostArea">Area to examine, in host's coordinate system.</param>
        /// <param name="branch">UIElement indicating a branch where to hit-test.
        /// Can be null, in which case the whole visual tree is hit-tested.</param>
        /// <returns>The collection of found UIElements, or an empty collection if no element was found at the given position.</returns>
        IEnumerable<UIElement> HitTest(Rect hostArea, UIElement branch);

        /// <summary>
        /// Raised when a child UIElement is added to this instance's visual tree.
        /// </summary>
        event EventHandler<RenderedViewEventArgs> ChildAddedToVisualTree;

        /// <summary>
        /// Raised when a child UIElement is removed from this instance's visual tree.
        /// </summary>
        event EventHandler<RenderedViewEventArgs> ChildRemovedFromVisualTree;

        /// <summary>
        /// Raised when a root UIElement is added to this instance's visual tree.
        /// </summary>
        event EventHandler<RenderedViewEventArgs> RootAddedToVisualTree;

        /// <summary>
        /// Raised when a root UIElement is removed from this instance's visual tree.
        /// </summary>
        event EventHandler<RenderedViewEventArgs> RootRemovedFromVisualTree;
    }
}
