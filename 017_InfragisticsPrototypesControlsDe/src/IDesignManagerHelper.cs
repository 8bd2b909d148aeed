using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Controls.Design
{
    /// <summary>
    /// Provides operations for editing the current state of the design surface.
    /// </summary>
    public interface IDesignManagerHelper
    { 
        /// <summary>
        /// Gets the document being edited.
        /// </summary>
        DataObject EditedDocument
        {
            get;
        }

        /// <summary>
        /// Gets all the elements under the specified point in order of Z-order from top to bottom going by their visuals.
        /// </summary>
        /// <param name="point">The position to hit test, in the manager's coordinates.</param>
        /// <returns></returns>
        IEnumerable<UIElement> VisualHitTest(Point point);

        /// <summary>
        /// Gets all the elements under the specified point in order of Z-order from top to bottom going by their models.
        /// </summary>
        /// <param name="point">The position to hit test, in the new viewport's coordinate system.</param>
        /// <returns></returns>
        IEnumerable<DataObject> HitTest(Point point);

        /// <summary>
        /// Gets the visual corresponding to the specified data objecct.
        /// </summary>
        UIElement ToVisual(DataObject dataObject);
        
        /// <summary>
        /// Gets the bounds of the specified model.
        /// </summary>
        /// <param name="dataObject">The data object to get the bounds for.</param>
        Rect GetBounds(DataObject dataObject);

        /// <summary>
        /// Gets the editor canvas that can be used to render the bitmap of an element.
        /// </summary>
        IEditorCanvas GetEditorCanvas(DataObject dataObject);

        /// <summary>
        /// Focuses the design surface.
        /// </summary>
        void FocusDesignSurface();

        /// <summary>
        /// Activates scrollbars for such a control that has a built-in ScrollViewer control using its visualized control to access to it.
        /// </summary>
        /// <param name="control">The element that visualized <see cref="Control"/> to give a built-in ScrollViewer control.</param>
        /// <param name="viewer">The function that gets the built-in ScrollViewer control using the template of <see cref="control"/>.</param> 
        void ActivateScrollbars(DataObject control, Func<FrameworkElement, ScrollViewer> viewer);

        /// <summary>
        /// Activates scrollbars using the visualized control.
        /// </summary>
        /// <param name="control">The element that visualized <see cref="Control"/>.</param>
        /// <param name="horizontalScroll">The function that gets the horizontal scrollbar element using the template of <see cref="control"/>.</param> 
        /// <param name="verticalScroll">The function that gets the vertical scrollbar element using the template of <see cref="control"/>.</param>         
        void ActivateScrollbars(DataObject control, Func<FrameworkElement, RangeBase> horizontalScroll, Func<FrameworkElement, RangeBase> verticalScroll);

        /// <summary>
        /// Activates scrollbars using the visualized control with the specified thumb size.
        /// </summary>
        /// <param name="control">The element that visualized <see cref="Control"/>.</param>
        /// <param name="horizontalScroll">The function that gets the horizontal scrollbar element using the template of <see cref="control"/>.</param> 
        /// <param name="verticalScroll">The function that gets the vertical scrollbar element using the template of <see cref="control"/>.</param> 
        /// <param name="thumbSize">Thumb size in virtual pixels.</param>
        void ActivateScrollbars(DataObject control, Func<FrameworkElement, RangeBase> horizontalScroll, Func<FrameworkElement, RangeBase> verticalScroll, int thumbSize);

        /// <summary>
        /// Activates scrollbars using the visualized control with the specified thumb size.
        /// </summary>
        /// <param name="control">The element that visualized <see cref="Control"/>.</param>
        /// <param name="horizontalScroll">The function that gets the horizontal scrollbar element using the template of <see cref="control"/>.</param> 
        /// <param name="verticalScroll">The function that gets the vertical scrollbar element using the template of <see cref="control"/>.</param>
        /// <param name="showScrollParts">Flag that indicates whether scrolling buttons should be shown or hidden.</param>
        /// <param name="useTransactionOnScrollChange">Flag that indicates whether scroll manager transaction should be called on scroll position change.</param>
        void ActivateScrollbars(DataObject control, Func<FrameworkElement, RangeBase> horizontalScroll, Func<FrameworkElement, RangeBase> verticalScroll, bool showScrollParts, bool useTransactionOnScrollChange);
        
        /// <summary>
        /// Deactivates the scrollbars.
        /// </summary>
        void DeactivateScrollbars();

        /// <summary>
        /// Gets the design metadata for this control.
        /// </summary>
        IDesignMetadata GetMetadata(DataObject control);

        /// <summary>
        /// Gets the specified service.
        /// </summary>
        TService GetService<TService>();

        /// <summary>
        /// Gets the specified adapter or null if it does not exist.
        /// </summary>
        TTarget GetAdapter<TTarget>(object adaptedObject) where TTarget: class;

        /// <summary>
        /// Execute the specified action in a transaction.
        /// </summary>
        /// <param name="description">The description of the transaction.</param>
        /// <param name="action">The action.</param>
        void ExecuteTransaction(string description, Action action);

        /// <summary>
        /// Gets an ordered list of <see cref="items"/> given a non ordered list of items.
        /// </summary>
        /// <param name="items"></param>
        IEnumerable<DataObject> InOrderTraversal(IEnumerable<DataObject> items);

        /// <summary>
        /// Gets a value that indicates whether the specified element can be selected.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        bool IsSelectable(DataObject element);
    }
}
