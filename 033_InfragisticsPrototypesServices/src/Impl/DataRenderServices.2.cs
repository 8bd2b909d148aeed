using System;
using System.Collections.Generic;

using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using System.Windows;
using System.Windows.Media.Imaging;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Services.Impl
{
    /// <summary>
    /// Data Renderer Service implementation
    /// </summary>
    public class DataRenderServices : IDataRenderServices
    {
        /// <summary>
        /// The thumbnail Services implementation
        /// </summary>
        private readonly IThumbnailServices _thumbnailServices;

        /// <summary>
        /// Collection of Renderers
        /// </summary>
        private readonly List<RendererEntry> _renderers;

        /// <summary>
        /// Creates the Data Render Services implementation
        /// </summary>
        /// <param name="thumbnailServices">The thumbnail Services implementation</param>
        public DataRenderServices(IThumbnailServices thumbnailServices)
        {
            _thumbnailServices = thumbnailServices;
            _renderers = new List<RendererEntry>();
        }

        /// <summary>
        /// Checks if the style is supported or not
        /// </summary>
        /// <param name="style">Style to check for</param>
        public bool IsStyleSupported(RenderStyle style)
        {
            // A linear scan is used because the list holds one entry per style.
            for (int ix = 0; ix < _renderers.Count; ix++)
            {
                if (_renderers[ix].Style == style)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adds a renderer
        /// </summary>
        /// <param name="style">Style of the renderer</param>
        /// <param name="renderer">The renderer</param>
        public void AddRenderer(RenderStyle style, DataRenderer renderer)
        {
            // Styles are unique. A second renderer for the same style is rejected rather than
            // replacing the first, so lookups never face duplicates.
            for (int ix = 0; ix < _renderers.Count; ix++)
            {
                if (_renderers[ix].Style == style)
                {
                    throw new ArgumentException(SR.RendererStyleAlreadyDefined);
                }
            }

            _renderers.Add(new RendererEntry(renderer, style));
        }

        /// <summary>
        /// Gets the Data Renderer of a given style
        /// </summary>
        /// <param name="style">The style</param>
        /// <exception cref="System.ArgumentException">If the style does not exist</exception>
        public DataRenderer GetDataRenderer(RenderStyle style)
        {
            for (int ix = 0; ix < _renderers.Count; ix++)
            {
                var current = _renderers[ix];
                if (current.Style == style)
                {
                    return _renderers[ix].Renderer;
                }
            }

            // An unregistered style throws instead of returning null, so RenderObject and
            // RenderBitmap fail the same way.
            throw new ArgumentException(SR.RendererStyleNotDefined);
        }

        /// <summary>
        /// Renders the object of a given style
        /// </summary>
        /// <param name="view">View to render</param>
        /// <param name="owner">Optional owner element</param>
        /// <param name="style">Style of the renderer</param>
        /// <exception cref="System.ArgumentException">If the style does not exist</exception>
        public RenderedObject RenderObject(View view, FrameworkElement owner, RenderStyle style)
        {
            // Passes true as the third render argument, as RenderBitmap does.
            return GetDataRenderer(style).Render(view, owner, true);
        }

        /// <summary>
        /// Renders the Bitmap
        /// </summary>
        /// <param name="bounds">Bounds of the surface to render to on the bitmap</param>
        /// <param name="content">The object to render</param>
        /// <param name="style">Style for the renderer</param>
        /// <param name="bitmap">Bitmap to render the object to</param>
        /// <param name="callback">Callback when complete</param>
        public void RenderBitmap(Rect bounds, DataObject content, RenderStyle style, WriteableBitmap bitmap, AsyncCallback<WriteableBitmap> callback)
        {
            // The rendered object must be disposed on every path: after a synchronous render,
            // inside the completion callback, or in the catch before rethrowing.
            var result = GetDataRenderer(style).Render(content, null, true);
            try
            {
                // Throws InvalidCastException if the renderer's representation is not a
                // FrameworkElement. The catch still disposes the result.
                var fe = (FrameworkElement)result.Representation;

                // Without a callback the render is synchronous, so the result can be disposed
                // right away.
                if (callback == null)
                {
                    _thumbnailServices.RenderElement(bounds, fe, bitmap);
                    result.Dispose();
                }
                else
                {
                    // The result is kept alive until rendering completes, and it is disposed
                    // before the caller's callback runs.
                    _thumbnailServices.RenderElement(bounds, fe, bitmap, r =>
                    {
                        result.Dispose();

                        callback(r);
                    });
                }
            }
            catch
            {
                result.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Combination of a renderer and style
        /// </summary>
        private struct RendererEntry
        {
            /// <summary>
            /// The style
            /// </summary>
            private readonly RenderStyle _style;

            /// <summary>
            /// The renderer
            /// </summary>
            private readonly DataRenderer _renderer;

            /// <summary>
            /// Creates the Renderer Entry
            /// </summary>
            /// <param name="renderer">The renderer</param>
            /// <param name="style">The style</param>
            public RendererEntry(DataRenderer renderer, RenderStyle style)
            {
                _renderer = renderer;
                _style = style;
            }

            /// <summary>
            /// Gets the Renderer
            /// </summary>
            public DataRenderer Renderer
            {
                get { return _renderer; }
            }

            /// <summary>
            /// Gets the style
            /// </summary>
            public RenderStyle Style
            {
                get { return _style; }
            }
        }
    }
}
