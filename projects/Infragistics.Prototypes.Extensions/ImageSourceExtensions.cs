using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Infragistics.Prototypes
{
	/// <summary>
	/// Marks image sources (and other objects rendered late, such as a grid) with their loading state (waiting for
	/// render, updating, available, canceled), so that the controls showing them can wait for the pixels and reload a
	/// canceled one.
	/// </summary>
	public static class ImageSourceExtensions
	{
		/// <summary>Largest bitmap, in pixels (4 bytes each), that is rendered.</summary>
		public const long MaxRenderablePixels = 64L * 1024 * 1024;

		private enum ImageState { None, WaitForRender, Updating, Available, Canceled }

		private sealed class Mark
		{
			public ImageState State;
			public int UseCount;
			public Action Reload;
			public string SourceReference;
			public readonly List<Action<DependencyObject>> Available = new List<Action<DependencyObject>>();
			public readonly List<Action<DependencyObject>> Updating = new List<Action<DependencyObject>>();
			public readonly List<Action<DependencyObject>> Canceled = new List<Action<DependencyObject>>();
		}

		private static readonly DependencyProperty MarkProperty =
			DependencyProperty.RegisterAttached("Mark", typeof(Mark), typeof(ImageSourceExtensions), new PropertyMetadata(null));

		private static Mark GetMark(DependencyObject source, bool create)
		{
			var mark = (Mark)source.GetValue(MarkProperty);
			if (mark == null && create)
			{
				mark = new Mark();
				source.SetValue(MarkProperty, mark);
			}
			return mark;
		}

		private static ImageState GetState(DependencyObject source)
		{
			var mark = GetMark(source, false);
			return mark == null ? ImageState.None : mark.State;
		}

		private static void SetState(DependencyObject source, ImageState state, Func<Mark, List<Action<DependencyObject>>> handlers, bool once)
		{
			var mark = GetMark(source, true);
			mark.State = state;
			var list = handlers(mark);
			var toCall = list.ToArray();
			if (once)
			{
				list.Clear();
			}
			foreach (var handler in toCall)
			{
				handler(source);
			}
		}

		private static bool Add(List<Action<DependencyObject>> list, Action<DependencyObject> handler)
		{
			if (!list.Contains(handler))
			{
				list.Add(handler);
			}
			return true;
		}

		public static bool IsMarked(this DependencyObject source) { return GetState(source) != ImageState.None; }

		public static bool IsAvailable(this DependencyObject source) { return GetState(source) == ImageState.Available; }

		public static bool IsCanceled(this DependencyObject source) { return GetState(source) == ImageState.Canceled; }

		public static bool IsReloadable(this DependencyObject source)
		{
			var mark = GetMark(source, false);
			return mark != null && mark.Reload != null;
		}

		public static void SetReloadAction(this DependencyObject source, Action reload) { GetMark(source, true).Reload = reload; }

		/// <summary>Labels the source with what it renders (a request's description), for diagnostics.</summary>
		public static void SetSourceReference(this DependencyObject source, string reference) { GetMark(source, true).SourceReference = reference; }

		public static void Reload(this DependencyObject source)
		{
			var mark = GetMark(source, false);
			if (mark != null && mark.Reload != null)
			{
				mark.Reload();
			}
		}

		public static void MarkAsWaitForRender(this DependencyObject source) { GetMark(source, true).State = ImageState.WaitForRender; }

		/// <summary>Marks the source as being loaded again and calls the OnImageUpdating handlers.</summary>
		public static void MarkAsUpdating(this DependencyObject source) { SetState(source, ImageState.Updating, m => m.Updating, false); }

		/// <summary>Marks the source as loaded and calls, once, the handlers given to OnImageAvailable.</summary>
		public static void MarkAsAvailable(this DependencyObject source) { SetState(source, ImageState.Available, m => m.Available, true); }

		public static void MarkAsCanceled(this DependencyObject source) { SetState(source, ImageState.Canceled, m => m.Canceled, false); }

		public static void IncreaseUseCount(this DependencyObject source) { GetMark(source, true).UseCount++; }

		public static void DecreaseUseCount(this DependencyObject source)
		{
			var mark = GetMark(source, true);
			mark.UseCount = Math.Max(0, mark.UseCount - 1);
		}

		/// <summary>
		/// Calls the handler once the source is available: at once (returning false) when it already is, else when it
		/// is marked available (returning true).
		/// </summary>
		public static bool OnImageAvailable(this DependencyObject source, Action<DependencyObject> handler)
		{
			if (source.IsAvailable())
			{
				handler(source);
				return false;
			}
			return Add(GetMark(source, true).Available, handler);
		}

		public static bool OnImageUpdating(this DependencyObject source, Action<DependencyObject> handler) { return Add(GetMark(source, true).Updating, handler); }

		/// <summary>Calls the handler when the source is canceled; at once (returning false) when it already is.</summary>
		public static bool OnImageCanceled(this DependencyObject source, Action<DependencyObject> handler)
		{
			if (source.IsCanceled())
			{
				handler(source);
				return false;
			}
			return Add(GetMark(source, true).Canceled, handler);
		}

		public static void RemoveOnImageAvailable(this DependencyObject source, Action<DependencyObject> handler) { Remove(source, m => m.Available, handler); }

		public static void RemoveOnImageUpdating(this DependencyObject source, Action<DependencyObject> handler) { Remove(source, m => m.Updating, handler); }

		public static void RemoveOnImageCanceled(this DependencyObject source, Action<DependencyObject> handler) { Remove(source, m => m.Canceled, handler); }

		private static void Remove(DependencyObject source, Func<Mark, List<Action<DependencyObject>>> handlers, Action<DependencyObject> handler)
		{
			var mark = GetMark(source, false);
			if (mark != null)
			{
				handlers(mark).Remove(handler);
			}
		}

		/// <summary>Whether the element that renders late is available: its <see cref="IDeferredRenderingElement.Element"/>'s state.</summary>
		public static bool IsAvailable(this IDeferredRenderingElement element) { return element.Element.IsAvailable(); }

		public static bool OnImageAvailable(this IDeferredRenderingElement element, Action<DependencyObject> handler) { return element.Element.OnImageAvailable(handler); }

		/// <summary>Whether the decoded bitmap (4 bytes a pixel) fits in the rendering budget.</summary>
		public static bool IsThereEnoughMemoryToRenderThisBitmap(this BitmapSource bitmap)
		{
			return (long)bitmap.PixelWidth * bitmap.PixelHeight <= MaxRenderablePixels;
		}
	}
}
