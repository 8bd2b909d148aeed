using System.Collections.Generic;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Controls.Design
{
    /// <summary>
    /// A behavior than is able to handle a container in a windows system.
    /// </summary>
    public interface IContainerManager: IDesignPeer
    {
        /// <summary>
        /// Gets a value indicating whether snapping will happen when selection passes by.
        /// </summary>
        bool EnableSnapping
        {
            get;
        }

        /// <summary>
        /// Indicates whether the item being dragged should be dropped onto a child element.
        /// </summary>
        bool ShouldDragOut(Rect itemsBounds);

        /// <summary>
        /// Indicates whether an item can be dropped in this container.
        /// </summary>
        /// <param name="item">The items being dropped.</param>
        /// <param name="itemsBounds">The bounds of the items.</param>
        bool CanDrop(IEnumerable<DataObject> item, Rect itemsBounds);

        /// <summary>
        /// Drops an item in this container.
        /// </summary>
        /// <param name="item">The items being dropped.</param>
        /// <param name="itemsBounds">The new bounds of the item.</param>
        /// <param name="mousePosition">The mouse position when dropping.</param>
        /// <returns>The element that should be selected after this occurs, or null if we we should let the next peer handle the drop.</returns>
        IEnumerable<DataObject> Drop(IEnumerable<DataObject> item, Rect itemsBounds, Point mousePosition);

        /// <summary>
        /// Called when an item is being dragged over this container.
        /// </summary>
        /// <param name="item">The element being dragged.</param>
        /// <param name="itemsBounds">The new bounds of the item.</param>
        /// <param name="mousePosition">The current mouse position.</param>
        bool DragOver(IEnumerable<DataObject> item, Rect itemsBounds, Point mousePosition);

        /// <summary>
        /// Indicates that an item is no longer being dragged in this container.
        /// </summary>
        void DragOut();

        /// <summary>
        /// Inserts the given element to the logic container that this <see cref="IContainerManager"/> is associated with, as the defaultContainer.
        /// </summary>
        /// <param name="element">Element to insert into the container.</param>
        /// <param name="defaultContainer">The default container from which the element should be used as the inserted element.</param>
        /// <param name="translate"></param>
        /// <param name="index">Index at which to insert the element..</param>
        /// <returns>The modified element which can be used in the container.</returns>
        DataObject Insert(DataObject element, IContainer defaultContainer, bool translate, int? index);
    }
}
