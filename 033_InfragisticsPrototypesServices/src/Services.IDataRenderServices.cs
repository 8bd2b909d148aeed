/*
 * Renderers registered and looked up by render style. Calls render a view into a rendered object
 * for an owner element, or content into a writeable bitmap reported through a callback.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Services
{
	public interface IDataRenderServices
	{
        DataRenderer GetDataRenderer(RenderStyle style);
        Boolean IsStyleSupported(RenderStyle style);
		RenderedObject RenderObject(View view, FrameworkElement owner, RenderStyle style);
		void RenderBitmap(Rect bounds, DataObject content, RenderStyle style, WriteableBitmap bitmap, AsyncCallback<WriteableBitmap> callback);
        void AddRenderer(RenderStyle style, DataRenderer renderer);
	}
}
