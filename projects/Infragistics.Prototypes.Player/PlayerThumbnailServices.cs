/*
 * Satisfies the IThumbnailServices contract so the player can hand a thumbnail provider to code
 * that requires one. The settings can be read and written freely, yet no member here reads them
 * back, so changing them has no effect. Callers get the exception at the call itself, not later
 * through a callback or a task.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Player
{
	/// <summary>
	/// Properties only store their values; all thumbnail rendering and lookup throw
	/// NotSupportedException because the player never produces thumbnails.
	/// </summary>
	public class PlayerThumbnailServices : IThumbnailServices
	{
		#region IThumbnailServices Members

		/// <summary>
		/// Auto-property with no initializer, so it is null until something assigns it.
		/// </summary>
		public Uri ServerUri
		{
			get;
			set;
		}

		/// <summary>
		/// Like the other flags, it starts as false and is kept only for whoever reads it.
		/// </summary>
		public bool IsEnabled
		{
			get;
			set;
		}

		public bool IsServerSideThumbnailsEnabled
		{
			get;
			set;
		}

		public bool IsCacheEnabled
		{
			get;
			set;
		}

		public bool IsMemoryCacheEnabled
		{
			get;
			set;
		}

		public void AddThumbnail( DocRef reference, ThumbnailRenderOptions options, ImageSource source, DateTime lastModificationTime )
		{
			throw new NotSupportedException();
		}

		public void RenderElement( UIElement element, WriteableBitmap bitmap )
		{
			throw new NotSupportedException();
		}

		public void RenderElement( Rect bounds, UIElement element, WriteableBitmap bitmap )
		{
			throw new NotSupportedException();
		}

		public void RenderElement( Rect bounds, UIElement element, WriteableBitmap bitmap, AsyncCallback<WriteableBitmap> callback )
		{
			throw new NotSupportedException();
		}

		public void ClearThumbnails( DocRef reference )
		{
			throw new NotSupportedException();
		}

		public void UpdateThumbnails( DocRef reference )
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The default arguments are accepted but never reach a calculation, since the body throws
		/// first.
		/// </summary>
		public Size GetThumbnailSize( int contentWidth, int contentHeight, double ratio = 1.3333333333333333, int minHeight = 128, int heightIncrement = 256, int maxHeight = 768 )
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The method is not async, so the exception is raised synchronously instead of coming back
		/// as a faulted Task.
		/// </summary>
		public Task<byte[]> GetThumbnailBytes( DocRef reference, ThumbnailRenderOptions options )
		{
			throw new NotSupportedException();
		}

		public ImageSource GetThumbnail( DocRef reference, ThumbnailRenderOptions renderOptions )
		{
			throw new NotSupportedException();
		}

		public Uri GetServerThumbnailUri( DocRef reference, ThumbnailRenderOptions options )
		{
			throw new NotSupportedException();
		}

		public void LoadThumbnail( DocRef reference, ThumbnailRenderOptions options, BitmapSource bitmap )
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The renderCallback is never invoked with a ThumbnailRenderResult.
		/// </summary>
		public void GetThumbnailAsync( IDocument document, ThumbnailRenderOptions options, Action<ThumbnailRenderResult> renderCallback )
		{
			throw new NotSupportedException();
		}
		#endregion
	}
}
