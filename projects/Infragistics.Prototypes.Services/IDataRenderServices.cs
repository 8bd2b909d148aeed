/*
 * Contract for a registry of data renderers keyed by render style. Renderers are added per style,
 * then looked up, checked for support, or used to render a view into a rendered object or content
 * into a bitmap.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model.Views;
using DataObject = Infragistics.Models.Data.DataObject;

namespace Infragistics.Prototypes.Services 
{
    /// <summary>
    /// Provides functionality for rendering simple renderers and returning the view of the controlDocument.
    /// </summary>
    public interface IDataRenderServices 
	{
		DataRenderer GetDataRenderer( RenderStyle style );
		bool IsStyleSupported( RenderStyle style );
		RenderedObject RenderObject( View view, FrameworkElement owner, RenderStyle style);
        /// <summary>
        /// The finished bitmap is handed back through the AsyncCallback delegate, not returned.
        /// </summary>
        void RenderBitmap(Rect bounds, DataObject content, RenderStyle style, WriteableBitmap bitmap, AsyncCallback<WriteableBitmap> callback);
		void AddRenderer(RenderStyle style, DataRenderer renderer );
	}
}
