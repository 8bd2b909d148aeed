using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Infragistics.Designers.Layers;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;

namespace Infragistics.Designers.Services
{
    /// <summary>
    /// The service handling the model-views for the active document.
    /// </summary>
    public interface IModelViewServices
    {
        /// <summary>
        /// Returns the corresponding model for a given element.
        /// Please, note that this method does NOT work for regular elements and controls, it only provides data for those that are part of
        /// the RenderedObject's render tree.
        /// </summary>
        /// <param name="shape">The element to return the corresponding model for.</param>
        /// <returns>The model associated with the <i>shape</i>.</returns>
        DataObject GetModelFor(UIElement shape);

        /// <summary>
        /// Gets the render context for the given model.
        /// </summary>
        /// <param name="model">The model to return the render context for.</param>
        /// <returns>The render context for a specified model.</returns>
        /// <exception cref="ArgumentException">Throws if the given model was not previously supplied to the SessionServices.RenderViews method.</exception>
        IRenderContext GetRenderContextFor(DataObject model);

        /// <summary>
        /// Gets the view for a given model.
        /// </summary>
        /// <param name="model">The model to return the view for.</param>
        /// <returns>The RenderedObject instance for the specified model.</returns>
        /// <exception cref="ArgumentException">Throws if the given model was not previously supplied to the SessionServices.RenderViews method.</exception>
        UIElement GetViewFor(DataObject model);

        /// <summary>
        /// Gets the topmost model found at the given point.
        /// </summary>
        /// <param name="hostPosition">The point to look models at.</param>
        /// <param name="acceptCondition">An additional condition that has to be satisfied in order for an element
        /// to be returned. Pass null to accept all elements within the active layer's hit area.</param>
        /// <returns>The topmost model found at the given <i>hostPosition</i> and satisfying <i>acceptCondition</i>, or null if no elements were found.</returns>
        DataObject GetTopmostModelAt(Point hostPosition, Func<DataObject, bool> acceptCondition = null);

        /// <summary>
        /// Gets all the models within the given area.
        /// </summary>
        /// <param name="area">The area to check for the elements within, in Model View Canvas coordinates.</param>
        /// <param name="acceptCondition">An additional condition that has to be satisfied in order for an element
        /// to be returned. Pass null to accept all elements within the active layer's hit area.</param>
        /// <returns>All models, which satify <i>acceptCondition</i> and are within the specified <i>area</i>.</returns>
        IEnumerable<DataObject> GetModelsIn(Rect area, Func<DataObject, bool> acceptCondition = null);

        /// <summary>
        /// Gets all the models that are located at the specified point.
        /// </summary>
        /// <param name="hostPosition">The point to check the models at.</param>
        /// <param name="acceptCondition">An additional condition that has to be satisfied in order for an element
        /// to be returned. Pass null to accept all elements within the active layer's hit area.</param>
        /// <returns>All models, which satisfy <i>acceptCondition</i> and are within the specified <i>hostPosition</i>.</returns>
        IEnumerable<DataObject> GetModelsAt(Point hostPosition, Func<DataObject, bool> acceptCondition = null);

        /// <summary>
        /// Gets the hit test result, for the given point.
        /// </summary>
        /// <param name="hostPosition">The position to hit test at.</param>
        /// <param name="branch">The element subtree to check.</param>
        /// <returns>The enumerator over the UI elements under the point.</returns>
        IEnumerable<UIElement> HitTest(Point hostPosition, UIElement branch);

        /// <summary>
        /// Gets the hit test result, for the given area.
        /// </summary>
        /// <param name="area">The area to hit test at.</param>
        /// <param name="branch">The subtree of the visual elements to check.</param>
        /// <returns>The enumerator over all the UI elements within the area.</returns>
        IEnumerable<UIElement> HitTest(Rect area, UIElement branch);

        /// <summary>
        /// Sets the hit testable element root.
        /// </summary>
        /// <param name="hitTestableRoot">The element - subtree of the model view - data rendering root-canvas.</param>
        void SetHitTestableElementRoot(UIElement hitTestableRoot);

        /// <summary>
        /// Sets the ignore predicate.
        /// </summary>
        /// <param name="ignorePredicate">Indicates whether the control in questions should be 
        /// considered when hit testing.</param>
        void SetIgnorePredicate(Func<DataObject, UIElement, bool> ignorePredicate);

        /// <summary>
        /// Gets the models that form the item tree to the given position.
        /// </summary>
        /// <param name="hostPosition">The position to check the models tree at.</param>
        /// <returns>All models, which form the item tree to the model view canvas at the given <i>hostPosition</i>.</returns>
        IEnumerable<DataObject> GetModelItemsTreeAt(Point hostPosition);

        /// <summary>
        /// Gets the general transformation to the given element.
        /// </summary>
        /// <param name="targetElement">The element to transform onto.</param>
        /// <returns>The transformation onto the <i>targetElement</i>.</returns>
        GeneralTransform GetGeneralTransformTo(UIElement targetElement);

        /// <summary>
        /// Gets the root element of the model view.
        /// </summary>
        FrameworkElement LayerRootVisual { get; }

        /// <summary>
        /// Determines whether the specified element is loaded.
        /// </summary>
        /// <param name="element">The element to check.</param>
        /// <returns>True if the element is loaded; otherwise, false.</returns>
        bool IsLoaded(FrameworkElement element);

        /// <summary>
        /// Gets the bounds of the specified element on the client coordinates.
        /// </summary>
        /// <param name="element">The element, whose bounds are the result of the method.</param>
        /// <returns>The bounds of the <i>element</i> on the client coordinates.</returns>
        Rect GetBounds(FrameworkElement element);

        /// <summary>
        /// Gets the bounds of the specified model on the client coordinates.
        /// </summary>
        /// <param name="model">The model, whose bounds are the result of the method.</param>
        /// <returns>The bounds of the <i>model</i> on the client coordinates.</returns>
        Rect GetBounds(DataObject model);

        /// <summary>
        /// Renders the layer to the bitmap image.
        /// </summary>
        /// <param name="size">The expected size of the result.</param>
        /// <param name="transform">The transformation to be applied to the result.</param>
        /// <returns>The bitmap with the rendered layer.</returns>
        WriteableBitmap RenderModelViewToBitmap(Size size, Transform transform);

        /// <summary>
        /// Occurs when a new visual has been added to the model-view visual tree.
        /// </summary>
        /// <remarks>The visual will be triggered once per unique model. So for two visuals having the same model,
        /// only one event will be triggered.
        /// </remarks>
        event EventHandler<RenderedViewEventArgs> ModelAddedToVisualTree;

        /// <summary>
        /// Occurs when a new root visual has been added to the model-view visual tree. Root visual means that it is a top-most
        /// visual object of it's typical tree in multiple root visual trees such as one root visual tree generated by DataTemplate.
        /// </summary>
        /// <remarks>The visual will be triggered once per unique model. So for two visuals having the same root model
        /// and the same path to that visual, only one event will be triggered.
        /// </remarks>
        event EventHandler<RenderedViewEventArgs> RootModelAddedToVisualTree;

        /// <summary>
        /// Occurs when a visual has been removed from the model-view visual tree.
        /// </summary>
        /// <remarks>The visual will be triggered once per unique model. So for two visuals having the same model,
        /// only one event will be triggered.
        /// </remarks>
        event EventHandler<RenderedViewEventArgs> ModelRemovedFromVisualTree;

        /// <summary>
        /// Occurs when a visual has been removed from the model-view visual tree. Root visual means that it is a top-most
        /// visual object of it's typical tree in multiple root visual trees such as one root visual tree generated by DataTemplate.
        /// </summary>
        /// <remarks>The visual will be triggered once per unique model. So for two visuals having the same model,
        /// only one event will be triggered.
        /// </remarks>
        event EventHandler<RenderedViewEventArgs> RootModelRemovedFromVisualTree;
    }
}
