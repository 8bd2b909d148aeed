/*
 * Positions its templated ContentPresenter through Canvas attached properties so content can
 * extend past the container. The presenter is at least as long as the container along the
 * Orientation axis and shifted by -Offset across it. Positioning is recomputed on Loaded, on every
 * size change and when Orientation or Offset changes.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls
{
	public class NonClippingContainer : ContentControl
	{
		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register("Orientation", typeof (Orientation), typeof (NonClippingContainer),
				new PropertyMetadata(Orientation.Horizontal, OrientationOrOffsetChanged));

		public static readonly DependencyProperty OffsetProperty =
			DependencyProperty.Register("Offset", typeof (double), typeof (NonClippingContainer),
				new PropertyMetadata(0.0, OrientationOrOffsetChanged));

		private FrameworkElement _contentPresenter;

		public NonClippingContainer()
		{
			DefaultStyleKey = typeof(NonClippingContainer);
			Loaded += ContainerLoaded;
			SizeChanged += NonClippingContainerSizeChanged;
		}

		public Orientation Orientation
		{
			get { return (Orientation) GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		public double Offset
		{
			get { return (double) GetValue(OffsetProperty); }
			set { SetValue(OffsetProperty, value); }
		}

		public override void OnApplyTemplate()
		{
			// A part of any other type leaves the field null, and UpdateMinSizeAndOffset then does
			// nothing.
			_contentPresenter = GetTemplateChild("ContentPresenter") as ContentPresenter;
		}

		private static void OrientationOrOffsetChanged(object sender, DependencyPropertyChangedEventArgs args)
		{
			var container = (NonClippingContainer) sender;
			container.UpdateMinSizeAndOffset();
		}

		private void NonClippingContainerSizeChanged(object sender, SizeChangedEventArgs e)
		{
			UpdateMinSizeAndOffset();
		}

		private void ContainerLoaded(object sender, RoutedEventArgs e)
		{
			UpdateMinSizeAndOffset();
		}

		private void UpdateMinSizeAndOffset()
		{
			if (_contentPresenter == null)
			{
				// Property changes can arrive before the template is applied, so the template is
				// forced once here.
				ApplyTemplate();
			}

			if (_contentPresenter == null)
			{
				return;
			}

			// Example: Horizontal, width 300 and Offset 10 give MinWidth 300, Left 0 and Top -10.
			// The other axis is reset to 0 so a switch in Orientation leaves no stale value.
			if (Orientation == Orientation.Vertical)
			{
				_contentPresenter.MinHeight = ActualHeight;
				Canvas.SetLeft(_contentPresenter, -Offset);
				_contentPresenter.MinWidth = 0;
				Canvas.SetTop(_contentPresenter, 0);
			}
			else
			{
				_contentPresenter.MinWidth = ActualWidth;
				Canvas.SetTop(_contentPresenter, -Offset);
				_contentPresenter.MinHeight = 0;
				Canvas.SetLeft(_contentPresenter, 0);
			}
		}
	}
}
