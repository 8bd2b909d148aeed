using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Extensions.Behaviors;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Controls
{
	/// <summary>
	/// Represents a base scrollable container control.
	/// </summary>
	public class ScrollableContainer : Control, IExplicitUpdateNotifier
	{
		#region ClipToContainer

		/// <summary>
		/// Identifies the ClipToContainer dependency property.
		/// </summary>
		public static readonly DependencyProperty ClipToContainerProperty = DependencyProperty.Register("ClipToContainer", typeof(bool), typeof(ScrollableContainer), new PropertyMetadata(false, UpdateClipToContainer));

		/// <summary>
		/// Gets or sets whether the container clip its content to its bounds.
		/// </summary>
		public bool ClipToContainer
		{
			get { return (bool)GetValue(ClipToContainerProperty); }
			set { SetValue(ClipToContainerProperty, value); }
		}

		private static void UpdateClipToContainer(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var container = (ScrollableContainer)d;
			container.UpdateClipToContainer();
		}

		#endregion ClipToContainer

		#region DisplayOverlay

		/// <summary>
		/// Identifies the DisplayOverlay dependency property.
		/// </summary>
		public static readonly DependencyProperty DisplayOverlayProperty = DependencyProperty.Register("DisplayOverlay", typeof(bool), typeof(ScrollableContainer), new PropertyMetadata(false, UpdateDisplayOverlay));

		/// <summary>
		/// Gets or sets whether to display the overlay layer.
		/// </summary>
		public bool DisplayOverlay
		{
			get { return (bool)GetValue(DisplayOverlayProperty); }
			set { SetValue(DisplayOverlayProperty, value); }
		}

		private static void UpdateDisplayOverlay(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var container = (ScrollableContainer)d;
			container.UpdateDisplayOverlay();
		}

		#endregion DisplayOverlay

		#region Layout

		/// <summary>
		/// Identifies the Layout dependency property.
		/// </summary>
		public static readonly DependencyProperty LayoutProperty = DependencyProperty.Register("Layout", typeof(Layout), typeof(ScrollableContainer), new PropertyMetadata(Layout.Horizontal, OnLayoutChanged));

		/// <summary>
		/// Gets or sets the Layout property.
		/// </summary>
		public Layout Layout
		{
			get { return (Layout)GetValue(LayoutProperty); }
			set { SetValue(LayoutProperty, value); }
		}

		private static void OnLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var container = (ScrollableContainer)d;
			container.UpdateLayoutProperty();
		}

		#endregion Layout

		#region ContentWidth

		/// <summary>
		/// Identifies the ContentWidth dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentWidthProperty = DependencyProperty.Register("ContentWidth", typeof(double), typeof(ScrollableContainer), new PropertyMetadata(double.NaN, UpdateContentWidth));

		/// <summary>
		/// Gets or sets the content width. If NaN, default to the visual width of this container.
		/// </summary>
		public double ContentWidth
		{
			get { return (double)GetValue(ContentWidthProperty); }
			set { SetValue(ContentWidthProperty, value); }
		}

		private static void UpdateContentWidth(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			var container = (ScrollableContainer)obj;
			container.UpdateContentWidth();
		}

		#endregion ContentWidth

		#region ContentHeight

		/// <summary>
		/// Identifies the ContentHeight dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentHeightProperty = DependencyProperty.Register("ContentHeight", typeof(double), typeof(ScrollableContainer), new PropertyMetadata(double.NaN, UpdateContentHeight));

		/// <summary>
		/// Gets or sets the content height. If NaN, default to the visual height of this container.
		/// </summary>
		public double ContentHeight
		{
			get { return (double)GetValue(ContentHeightProperty); }
			set { SetValue(ContentHeightProperty, value); }
		}

		private static void UpdateContentHeight(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			var container = (ScrollableContainer)obj;
			container.UpdateContentHeight();
		}

		private static void UpdateBorderBackground(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			var container = (ScrollableContainer)obj;
			container.UpdateBackgrounds();
		}

		#endregion ContentHeight

		#region ParentPadding

		/// <summary>
		/// Identifies the ParentPadding dependency property.
		/// </summary>
		public static readonly DependencyProperty ParentPaddingProperty = DependencyProperty.Register("ParentPadding", typeof(Thickness), typeof(ScrollableContainer), new PropertyMetadata(default(Thickness), OnParentPaddingChanged));

		/// <summary>
		/// Gets or sets the ParentPadding property.
		/// </summary>
		public Thickness ParentPadding
		{
			get { return (Thickness)GetValue(ParentPaddingProperty); }
			set { SetValue(ParentPaddingProperty, value); }
		}

		private static void OnParentPaddingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var scrollableControl = (ScrollableContainer)d;
			scrollableControl.UpdateParentPadding();
		}

		#endregion ParentPadding

		#region HorizontalOffset

		/// <summary>
		/// Identifies the HorizontalOffset dependency property.
		/// </summary>
		public static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.Register("HorizontalOffset", typeof(double), typeof(ScrollableContainer), new PropertyMetadata(0.0, UpdateHorizontalOffset));

		/// <summary>
		/// Gets or sets the HorizontalOffset property.
		/// </summary>
		public double HorizontalOffset
		{
			get { return (double)GetValue(HorizontalOffsetProperty); }
			set { SetValue(HorizontalOffsetProperty, value); }
		}

		private static void UpdateHorizontalOffset(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var scrollableControl = (ScrollableContainer)d;
			scrollableControl.UpdateHorizontalContainerOffsets();
		}

		#endregion HorizontalOffset

		#region VerticalOffset

		/// <summary>
		/// Identifies the VerticalOffset dependency property.
		/// </summary>
		public static readonly DependencyProperty VerticalOffsetProperty = DependencyProperty.Register("VerticalOffset", typeof(double), typeof(ScrollableContainer), new PropertyMetadata(0.0, UpdateVerticalOffset));

		/// <summary>
		/// Gets or sets the VerticalOffset property.
		/// </summary>
		public double VerticalOffset
		{
			get { return (double)GetValue(VerticalOffsetProperty); }
			set { SetValue(VerticalOffsetProperty, value); }
		}

		private static void UpdateVerticalOffset(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var scrollableControl = (ScrollableContainer)d;
			scrollableControl.UpdateVerticalContainerOffsets();
		}

		#endregion VerticalOffset

		#region ContentBorderThickness

		/// <summary>
		/// Identifies the ContentBorderThickness dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentBorderThicknessProperty = DependencyProperty.Register("ContentBorderThickness", typeof(Thickness), typeof(ScrollableContainer), new PropertyMetadata(default(Thickness), UpdateBorderThickness));

		/// <summary>
		/// Gets or sets the ContentBorderThickness property.
		/// </summary>
		public Thickness ContentBorderThickness
		{
			get { return (Thickness)GetValue(ContentBorderThicknessProperty); }
			set { SetValue(ContentBorderThicknessProperty, value); }
		}

		private static void UpdateBorderThickness(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((ScrollableContainer)d).UpdateClipToBoundsCornerRadius();
		}

		#endregion ContentBorderThickness

		#region ContentCornerRadius

		/// <summary>
		/// Identifies the ContentCornerRadius dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentCornerRadiusProperty = DependencyProperty.Register("ContentCornerRadius", typeof(CornerRadius), typeof(ScrollableContainer), new PropertyMetadata(default(CornerRadius), UpdateBorderCornerRadius));

		/// <summary>
		/// Gets or sets the ContentCornerRadius property.
		/// </summary>
		public CornerRadius ContentCornerRadius
		{
			get { return (CornerRadius)GetValue(ContentCornerRadiusProperty); }
			set { SetValue(ContentCornerRadiusProperty, value); }
		}

		private static void UpdateBorderCornerRadius(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((ScrollableContainer)d).UpdateClipToBoundsCornerRadius();
		}

		#endregion ContentCornerRadius

		#region Fields

		private ScrollBar _verticalScrollBar;
		private ScrollBar _horizontalScrollBar;
		private Border _backgroundOverlay;
		private FrameworkElement _background;
		private IContainerControl _container;
		/// <summary>
		/// One clip behavior serves the ContentCanvas part and one the container. Both always share
		/// the same IsEnabled and CornerRadius.
		/// </summary>
		private ClipToBoundsBehavior _contentCanvasClipToBoundsBehavior;
		private ClipToBoundsBehavior _contentClipToBoundsBehavior;
		private FrameworkElement _scrollBarGrids;

		#endregion Fields

		#region Constructor

		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		public ScrollableContainer()
		{
			base.DefaultStyleKey = typeof(ScrollableContainer);
		}

		#endregion Constructor

		#region Properties

		/// <summary>
		/// Gets the container items.
		/// </summary>
		public UIElementCollection Items
		{
			get
			{
				// Reading Items forces the template, so children can be added before the control
				// is loaded. The result is null when the template has no Container part
				// implementing IContainerControl.
				if (_container == null)
					ApplyTemplate();

				return _container != null
					? _container.Children
					: null;
			}
		}

		/// <summary>
		/// Gets the vertical scrollbar.
		/// </summary>
		public ScrollBar VerticalScrollBar
		{
			get
			{
				if (_verticalScrollBar == null)
					ApplyTemplate();
				return _verticalScrollBar;
			}
		}

		/// <summary>
		/// Gets the horizontal scrollbar.
		/// </summary>
		public ScrollBar HorizontalScrollBar
		{
			get
			{
				if (_horizontalScrollBar == null)
					ApplyTemplate();
				return _horizontalScrollBar;
			}
		}

		/// <summary>
		/// Gets the background panel.
		/// </summary>
		public FrameworkElement BackgroundPanel
		{
			get
			{
				if (_background == null)
					ApplyTemplate();
				return _background;
			}
		}

		/// <summary>
		/// Gets the container.
		/// </summary>
		public FrameworkElement Container
		{
			get
			{
				// Unlike the other accessors, this does not apply the template, so it stays null
				// until OnApplyTemplate has run.
				return (FrameworkElement)_container;
			}
		}

		#endregion Properties

		#region Event Handlers

		/// <summary>
		/// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>.
		/// In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate()
		{
			_container = GetTemplateChild("Container") as IContainerControl;
			_verticalScrollBar = GetTemplateChild("VerticalScrollBar") as ScrollBar;
			_horizontalScrollBar = GetTemplateChild("HorizontalScrollBar") as ScrollBar;
			_backgroundOverlay = GetTemplateChild("BackgroundOverlay") as Border;
			_background = GetTemplateChild("Background") as FrameworkElement;
			_scrollBarGrids = GetTemplateChild("ScrollBarGrids") as FrameworkElement;

			// The container's own clipping is switched off. Clipping is handled by the two
			// ClipToBoundsBehavior instances that ClipToContainer toggles.
			if (_container != null)
				_container.ClipToContainer = false;

			// Property values set before the template existed could not reach the parts. They are
			// pushed here, after the parts have been looked up.
			UpdateLayoutProperty();
			UpdateParentPadding();
			UpdateVerticalContainerOffsets();
			UpdateHorizontalContainerOffsets();
			UpdateDisplayOverlay();

			// The behaviors are created on every template application. The corner radius and
			// enabled state are applied only after both exist, because those updates skip null
			// behaviors.
			_contentCanvasClipToBoundsBehavior = new ClipToBoundsBehavior();
			_contentCanvasClipToBoundsBehavior.Attach(GetTemplateChild("ContentCanvas") as FrameworkElement);

			_contentClipToBoundsBehavior = new ClipToBoundsBehavior();
			_contentClipToBoundsBehavior.Attach(_container as FrameworkElement);

			UpdateClipToBoundsCornerRadius();
			UpdateClipToContainer();
		}

		/// <summary>
		/// Updates the scrollbars and backgrounds for the final size, then arranges the content.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this control should use.</param>
		/// <returns>
		/// The actual size used.
		/// </returns>
		protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
		{
			// finalSize is passed explicitly so the scrollbars and backgrounds follow the size
			// being arranged rather than the previous ActualWidth and ActualHeight.
			UpdateHorizontalScrollBar(finalSize.Width);
			UpdateVerticalScrollBar(finalSize.Height);
			UpdateBackgrounds(finalSize.Width, finalSize.Height);

			return base.ArrangeOverride(finalSize);
		}

		#endregion Event Handlers

		#region Methods

		/// <summary>
		/// Updates the content width.
		/// </summary>
		private void UpdateContentWidth()
		{
			// A width change touches only the horizontal scrollbar, and UpdateContentHeight
			// likewise touches only the vertical one.
			UpdateBackgrounds();
			UpdateHorizontalScrollBar(ActualWidth);
		}

		/// <summary>
		/// Updates the content height.
		/// </summary>
		private void UpdateContentHeight()
		{
			UpdateBackgrounds();
			UpdateVerticalScrollBar(ActualHeight);
		}

		private void UpdateLayoutProperty()
		{
			if (_container != null)
				_container.Layout = Layout;
		}

		private void UpdateHorizontalContainerOffsets()
		{
			// Content moves opposite to the scroll offset: HorizontalOffset 50 places the
			// backgrounds at Left -50. The container receives the value truncated to int, so 50.7
			// becomes -50.
			var offset = -HorizontalOffset;

			if (_backgroundOverlay != null)
				Canvas.SetLeft(_backgroundOverlay, offset);

			if (_background != null)
				Canvas.SetLeft(_background, offset);

			if (_container != null)
				_container.HorizontalOffset = (int)offset;

			// Keeps the scrollbar Value in step when the offset is set from code.
			UpdateHorizontalScrollBar(ActualWidth);
		}

		private void UpdateVerticalContainerOffsets()
		{
			var offset = -VerticalOffset;

			if (_backgroundOverlay != null)
				Canvas.SetTop(_backgroundOverlay, offset);

			if (_background != null)
				Canvas.SetTop(_background, offset);

			if (_container != null)
				_container.VerticalOffset = (int)offset;

			UpdateVerticalScrollBar(ActualHeight);
		}

		private void UpdateParentPadding()
		{
			if (_scrollBarGrids != null)
			{
				var parentPadding = ParentPadding;
				// The negated padding stretches the scrollbar grids over the parent's padding. For
				// example, padding 10 on every side becomes margin -10.
				_scrollBarGrids.Margin = new Thickness(-parentPadding.Left,
					-parentPadding.Top,
					-parentPadding.Right,
					-parentPadding.Bottom);
			}
		}

		private void UpdateDisplayOverlay()
		{
			bool displayOverlay = DisplayOverlay;

			// The overlay and background are shown together, while the scrollbar grids are hidden
			// for as long as the overlay is on.
			if (_backgroundOverlay != null)
				_backgroundOverlay.Visibility = displayOverlay ? Visibility.Visible : Visibility.Collapsed;

			if (_background != null)
				_background.Visibility = displayOverlay ? Visibility.Visible : Visibility.Collapsed;

			if (_scrollBarGrids != null)
				_scrollBarGrids.Visibility = displayOverlay ? Visibility.Collapsed : Visibility.Visible;

			// The overlay geometry is only computed while DisplayOverlay is true, so turning it on
			// must be followed by a background pass.
			UpdateBackgrounds();
		}

		private void UpdateClipToContainer()
		{
			if (_contentCanvasClipToBoundsBehavior != null)
				_contentCanvasClipToBoundsBehavior.IsEnabled = ClipToContainer;

			if (_contentClipToBoundsBehavior != null)
				_contentClipToBoundsBehavior.IsEnabled = ClipToContainer;
		}

		private void UpdateClipToBoundsCornerRadius()
		{
			// Each clip corner shrinks by a quarter of the sum of its two adjacent border
			// thicknesses, plus one, and never goes below zero. Example: TopLeft 10 with Top 2 and
			// Left 6 gives 10 - 8/4 - 1 = 7. TopLeft 1 with the same borders gives 0.
			var cornerRadius = new CornerRadius(Math.Max(0, ContentCornerRadius.TopLeft - (ContentBorderThickness.Top + ContentBorderThickness.Left) / 4 - 1),
				Math.Max(0, ContentCornerRadius.TopRight - (ContentBorderThickness.Top + ContentBorderThickness.Right) / 4 - 1),
				Math.Max(0, ContentCornerRadius.BottomRight - (ContentBorderThickness.Bottom + ContentBorderThickness.Right) / 4 - 1),
				Math.Max(0, ContentCornerRadius.BottomLeft - (ContentBorderThickness.Bottom + ContentBorderThickness.Left) / 4 - 1));

			if (_contentCanvasClipToBoundsBehavior != null)
				_contentCanvasClipToBoundsBehavior.CornerRadius = cornerRadius;

			if (_contentClipToBoundsBehavior != null)
				_contentClipToBoundsBehavior.CornerRadius = cornerRadius;
		}

		private void UpdateHorizontalScrollBar(double width)
		{
			if (_horizontalScrollBar != null)
			{
				double contentWidth = ContentWidth;
				// The scrollbar appears only when ContentWidth is set and larger than the
				// available width. Example: content 800 in width 500 gives Maximum 300, so the
				// offset runs from 0 to 300.
				var visibility = double.IsNaN(contentWidth) || contentWidth <= width
					? Visibility.Collapsed
					: Visibility.Visible;

				_horizontalScrollBar.Visibility = visibility;
				if (visibility == Visibility.Visible)
				{
					_horizontalScrollBar.ViewportSize = contentWidth;
					_horizontalScrollBar.Maximum = contentWidth - width;
					_horizontalScrollBar.Value = HorizontalOffset;
				}
			}
		}

		private void UpdateVerticalScrollBar(double height)
		{
			if (_verticalScrollBar != null)
			{
				double contentHeight = ContentHeight;
				// Same rule as the horizontal bar: a NaN content height, or one that fits within
				// the height, hides the bar.
				var visibility = double.IsNaN(contentHeight) || contentHeight <= height
					? Visibility.Collapsed
					: Visibility.Visible;

				_verticalScrollBar.Visibility = visibility;
				if (visibility == Visibility.Visible)
				{
					_verticalScrollBar.ViewportSize = contentHeight;
					_verticalScrollBar.Maximum = contentHeight - height;
					_verticalScrollBar.Value = VerticalOffset;
				}
			}
		}

		private void UpdateBackgrounds()
		{
			UpdateBackgrounds(ActualWidth, ActualHeight);
		}

		private void UpdateBackgrounds(double width, double height)
		{
			// A NaN content size falls back to the visual size passed in.
			double contentWidth = double.IsNaN(ContentWidth) ? width : ContentWidth;
			double contentHeight = double.IsNaN(ContentHeight) ? height : ContentHeight;

			UpdateContainerBackground(contentWidth, contentHeight);

			// The overlay is resized only while it is displayed.
			if (DisplayOverlay)
				UpdateBackgroundOverlay(contentWidth, contentHeight);
			// Raised after every background pass, including the one made during each arrange.
			NotifyVisualUpdated();
		}

		private void UpdateBackgroundOverlay(double contentWidth, double contentHeight)
		{
			if (_container != null
				&& _backgroundOverlay != null)
			{
				Point containerOrigin;
				bool success;
				try
				{
					// The origin is the container's top-left corner in root visual coordinates.
					containerOrigin = _container.TransformToVisual(Application.Current.RootVisual).Transform(new Point());
					success = true;
				}
				catch (Exception)
				{
					// This call can fail if we are not in the visual tree so just use zero for the origin.
					containerOrigin = new Point();
					success = false;
				}

				// When the transform fails, the overlay keeps its previous size and borders.
				if (success)
				{
					// Just make sure we cover plenty of the overlay area from any border thickness.
					_backgroundOverlay.Width = Application.Current.RootVisual.DesiredSize.Width + 9000 * 2;
					_backgroundOverlay.Height = Application.Current.RootVisual.DesiredSize.Height + 9000 * 2;

					// The overlay is a Border whose thick edges form the dimmed area around a
					// content-sized hole. Example: root width 1000, origin X 100, content 300
					// gives left 9100 and right 1000 - 100 - 300 + 9000 = 9600, which together
					// with the 300 hole equals the 19000 width.
					_backgroundOverlay.BorderThickness = new Thickness(Math.Max(0, containerOrigin.X + 9000)
						, Math.Max(0, containerOrigin.Y + 9000)
						, Math.Max(0, Application.Current.RootVisual.DesiredSize.Width - containerOrigin.X - contentWidth + 9000)
						, Math.Max(0, Application.Current.RootVisual.DesiredSize.Height - containerOrigin.Y - contentHeight + 9000));
					// The left and top margins cancel the matching border widths, so the hole
					// starts where the overlay would sit without a margin.
					_backgroundOverlay.Margin = new Thickness(-(containerOrigin.X + 9000), -(containerOrigin.Y + 9000), 0, 0);
				}
			}
		}

		private void UpdateContainerBackground(double contentWidth, double contentHeight)
		{
			if (_background != null)
			{
				// The background takes the content size, not the viewport size, so it scrolls
				// together with the offsets.
				_background.Width = contentWidth;
				_background.Height = contentHeight;
			}
		}

		/// <summary>
		/// Occurs when the visual is updated.
		/// </summary>
		public event EventHandler VisualUpdated;

		/// <summary>
		/// Notifies the subscribers of the VisualUpdated event.
		/// </summary>
		protected virtual void NotifyVisualUpdated()
		{
			if (VisualUpdated != null)
				VisualUpdated(this, EventArgs.Empty);
		}

		#endregion Methods
	}
}
