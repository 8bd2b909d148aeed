using System;
using System.Collections.Generic;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model.Views;
using System.Windows;
using System.Windows.Media.Imaging;
using Infragistics.Models.Data;
using DataObject = Infragistics.Models.Data.DataObject;


namespace Infragistics.Prototypes.Services.Impl
{
    /// <summary>
    /// Maps each RenderStyle to exactly one DataRenderer. Lookups scan the list linearly, which
    /// assumes only a few renderers are registered.
    /// </summary>
    public class DataRenderServices : IDataRenderServices
    {
        private struct RendererEntry
        {
            private readonly DataRenderer _renderer;
            private readonly RenderStyle _style;

            public RendererEntry( DataRenderer renderer, RenderStyle style )
            {
                _renderer = renderer;
                _style = style;
            }

            public DataRenderer Renderer
            {
                get { return _renderer; }
            }

            public RenderStyle Style
            {
                get { return _style; }
            }
        }


        /// <summary>
        /// Holds at most one entry per style, as AddRenderer enforces.
        /// </summary>
        private readonly List<RendererEntry> _renderers;
        private readonly IThumbnailServices _thumbnailServices;


        public DataRenderServices( IThumbnailServices thumbnailServices )
        {
            _thumbnailServices = thumbnailServices;
            _renderers = new List<RendererEntry>();
        }

        /// <summary>
        /// Verifies if the specified <see cref="RenderStyle"/> is present in the current <see cref="IDataRenderServices"/> implementation.
        /// </summary>
        /// <param name="style">The style which should be verified.</param>
        /// <returns><c>true</c> if the specified <see cref="RenderStyle"/> is present; otherwise, <c>false</c>.</returns>
        public Boolean IsStyleSupported( RenderStyle style )
        {
            for( Int32 i = 0; i < _renderers.Count; i++ )
            {
                if( _renderers[ i ].Style == style )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds new <see cref="DataRenderer"/> and a corresponding style they can render into the collection of supported renderers.
        /// </summary>
        /// <param name="style">The render style that <see cref="DataRenderer"/> supports.</param>
        /// <param name="renderer">The <see cref="DataRenderer"/> to add.</param>
        public void AddRenderer( RenderStyle style, DataRenderer renderer )
        {
            for( Int32 i = 0; i < _renderers.Count; i++ )
            {
                // A duplicate style throws, and the existing renderer is kept rather than
                // replaced.
                if( _renderers[ i ].Style == style )
                {
                    throw new ArgumentException( SR.RendererStyleAlreadyDefined );
                }
            }

            _renderers.Add( new RendererEntry( renderer, style ) );
        }

        /// <summary>
        /// Retrieves a previously registered <see cref="DataRenderer"/> corresponding of the specified <see cref="RenderStyle"/>.
        /// </summary>
        /// <param name="style">The style expected from the <see cref="DataRenderer"/>.</param>
        /// <returns>The <see cref="DataRenderer"/> registered for the specified <see cref="RenderStyle"/>.</returns>
        public DataRenderer GetDataRenderer( RenderStyle style )
        {
            for( Int32 i = 0; i < _renderers.Count; i++ )
            {
                RendererEntry entry = _renderers[i];
                if( entry.Style == style )
                {
                    return _renderers[ i ].Renderer;
                }
            }
            // An unknown style throws instead of returning null. Call IsStyleSupported first when
            // the style may be unregistered.
            throw new ArgumentException( SR.RendererStyleNotDefined );
        }

        /// <summary>
        /// Renders the <see cref="View"/> to a <see cref="FrameworkElement"/>.
        /// </summary>
        /// <param name="view">The <see cref="View"/> to render.</param>
        /// <param name="owner">The <see cref="FrameworkElement"/> in which the <see cref="View"/> will be rendered.</param>
        /// <param name="style">The <see cref="RenderStyle"/> which the result needs to have.</param>
        /// <returns>
        /// The <see cref="FrameworkElement"/> with all the visual elements corresponding to the rendering of the <see cref="View"/>.
        /// </returns>
        public RenderedObject RenderObject( View view, FrameworkElement owner, RenderStyle style )
        {
            // Unlike RenderBitmap, this hands the RenderedObject to the caller without disposing
            // it.
            return GetDataRenderer( style ).Render( view, owner, true );
        }

        /// <summary>
        /// Renders the given object content into a <see cref="WriteableBitmap"/> using the supplied style rules.
        /// </summary>
        /// <param name="bounds">The target size and position parameters for the <see cref="WriteableBitmap"/> that will be generated.</param>
        /// <param name="content">The data of the object which needs to be rendered.</param>
        /// <param name="style">The styling which the result must have.</param>
        /// <param name="bitmap">The target bitmap to fill. If null, a new WriteableBitmap will be created.</param>
        public void RenderBitmap( Rect bounds, DataObject content, RenderStyle style, WriteableBitmap bitmap, AsyncCallback<WriteableBitmap> callback)
        {
            // This runs outside the try block, so if lookup or rendering throws, there is nothing
            // yet to dispose.
            RenderedObject rendererResult = GetDataRenderer( style ).Render( content, null, true );

            try
            {
                // If the representation is not a FrameworkElement, the cast throws. The catch
                // below then disposes the rendered object.
                FrameworkElement result = (FrameworkElement)rendererResult.Representation;

                if( callback == null )
                {
                    // Without a callback, rendering is treated as finished when RenderElement
                    // returns, so disposal follows right away.
                    _thumbnailServices.RenderElement( bounds, result, bitmap );
                    rendererResult.Dispose();
                }
                else
                {
                    _thumbnailServices.RenderElement( bounds, result, bitmap, ( result1 ) =>
                                                                                  {
                                                                                      // With a callback, disposal waits for completion so
                                                                                      // the element stays alive while rendering finishes.
                                                                                      // It is disposed before the caller's callback runs.
                                                                                      rendererResult.Dispose();
                                                                                      callback(result1);
                                                                                  } );
                }
            }
            catch
            {
                // Any failure disposes the rendered object and then rethrows the original
                // exception unchanged.
                rendererResult.Dispose();
                throw;
            }
        }
    }
}
