/*
 * Keeps a text box's visual in place while letting it escape clipping. The templated InnerRoot
 * panel normally sits inside the Content control, but when the box extends past RootElement's
 * render area it is moved into the templated Popup. UpdatePosition runs once after loading through
 * the dispatcher and then on every layout pass. Each run re-hosts the panel, sizes it to the box
 * and records Origin and Size, and changes to either raise PositionChanged. Unloading detaches the
 * layout handler and closes the popup; in design mode no handler is attached.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Infragistics.Prototypes.Controls
{
	public class CustomAnnotation : TextBox, IVisualAnnoation
	{
		/// <summary>
		/// _border moves between _popup and _content, and each move detaches it from one host
		/// before attaching it to the other, since an element can have only one parent.
		/// </summary>
		private Popup _popup;
		private Panel _border;
		private ContentControl _content;
		private Point _origin;
		private Size _size;

		public CustomAnnotation()
		{
			DefaultStyleKey = typeof(CustomAnnotation);
			Loaded += OnLoaded;
			Unloaded += OnUnloaded;
		}

		public bool IsDesignMode { get; set; }

		public UIElement RootElement { get; set; }

		public Point Origin
		{
			get { return _origin; }
			private set
			{
				if (_origin != value)
				{
					_origin = value;
					RaisPositionChanged();
				}
			}
		}

		public Size Size
		{
			get { return _size; }
			private set
			{
				if (_size != value)
				{
					_size = value;
					RaisPositionChanged();
				}
			}
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// A re-applied template closes the old popup before its parts are replaced.
			if (_popup != null)
			{
				ClosePopup();
			}

			_popup = GetTemplateChild("Popup") as Popup;
			_border = GetTemplateChild("InnerRoot") as Panel;
			_content = GetTemplateChild("Content") as ContentControl;

			Infragistics.Models.Data.DataContract.Requires(IsDesignMode ||
														   (_popup != null && _border != null && _content != null),
														   "Missing parts in runtime note style.");
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Removed first so repeated Loaded events never attach the handler twice.
			LayoutUpdated -= OnLayoutUpdated;
			if (!IsDesignMode)
			{
				LayoutUpdated += OnLayoutUpdated;
				Deployment.Current.Dispatcher.BeginInvoke(UpdatePosition);
			}
		}

		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			LayoutUpdated -= OnLayoutUpdated;
			if (_popup != null)
			{
				ClosePopup();
			}
		}

		private void OnLayoutUpdated(object sender, EventArgs args)
		{
			UpdatePosition();
		}

		private void UpdatePosition()
		{
			if (_content == null)
			{
				ApplyTemplate();
				if (_content == null)
				{
					return;
				}
			}

			// Example: RootElement 800 wide and the box at X 750 with width 100 reaches 850, so it
			// is clipped and the panel goes to the popup. When a Clip is set on the box, the popup
			// is closed even if clipped.
			if (IsBeingClipped())
			{
				if (_popup.Child == null)
				{
					_content.Content = null;
					_popup.Child = _border;
				}

				if (Clip == null)
				{
					OpenPopup();
				}
				else
				{
					ClosePopup();
				}
			}
			else
			{
				if (_content.Content == null)
				{
					_popup.Child = null;
					_content.Content = _border;
				}
				ClosePopup();
			}

			_border.Width = ActualWidth;
			_border.Height = ActualHeight;

			Size = new Size(ActualWidth, ActualHeight);
		}

		private bool IsBeingClipped()
		{
			// Any exception from the root lookup or transform counts as not clipped, and Origin
			// keeps its last value.
			try
			{
				Origin = TransformToVisual(RootElement).Transform(new Point(0, 0));
				var renderSize = RootElement.RenderSize;
				return (Origin.X < 0 || Origin.Y < 0 ||
						(Origin.X + ActualWidth > renderSize.Width) ||
						(Origin.Y + ActualHeight > renderSize.Height));
			}
			catch (Exception)
			{
				return false;
			}
		}

		private void RaisPositionChanged()
		{
			var handler = PositionChanged;
			if (handler != null)
			{
				handler.Invoke(this, EventArgs.Empty);
			}
		}

		private void OpenPopup()
		{
			if (_popup.IsOpen)
			{
				return;
			}

			_popup.IsOpen = true;
		}

		private void ClosePopup()
		{
			if (!_popup.IsOpen)
			{
				return;
			}

			_popup.IsOpen = false;
		}

		public event EventHandler PositionChanged;
	}
}
