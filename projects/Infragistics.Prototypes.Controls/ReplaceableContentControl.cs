/*
 * Shows a ControlTemplate taken from the application's resources under ResourceKey, inside a fresh
 * ContentControl added to the templated Root panel. The content is rebuilt when ResourceKey
 * changes, when the template is applied and on every size change, which also forces a layout pass.
 * When WidthToHeightRatio is set and exactly one measured dimension is unbounded, the other is
 * derived from the ratio.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls
{
	[TemplatePart(Name = "Root", Type = typeof (Panel))]
	public class ReplaceableContentControl : Control
	{
		public static readonly DependencyProperty ResourceKeyProperty =
			DependencyProperty.Register("ResourceKey", typeof (string), typeof (ReplaceableContentControl),
				new PropertyMetadata(ResourceKeyChanged));

		public static readonly DependencyProperty TextProperty =
			DependencyProperty.Register("Text", typeof (string), typeof (ReplaceableContentControl), new PropertyMetadata(null));

		public static readonly DependencyProperty WidthToHeightRatioProperty =
			DependencyProperty.Register("WidthToHeightRatio", typeof (double?), typeof (ReplaceableContentControl),
				new PropertyMetadata(null));

		private Panel _root;
		private ContentControl _contentControl;

		public ReplaceableContentControl()
		{
			DefaultStyleKey = typeof (ReplaceableContentControl);
		}

		public string ResourceKey
		{
			get { return (string) GetValue(ResourceKeyProperty); }
			set { SetValue(ResourceKeyProperty, value); }
		}

		public double? WidthToHeightRatio
		{
			get { return (double?) GetValue(WidthToHeightRatioProperty); }
			set { SetValue(WidthToHeightRatioProperty, value); }
		}

		public string Text
		{
			get { return (string) GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		/// <summary>
		/// Reads the application-level resource dictionary only, not resources of this control or
		/// its ancestors.
		/// </summary>
		public object Resource
		{
			get { return Application.Current.Resources[ResourceKey]; }
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			if (WidthToHeightRatio != null)
			{
				if (double.IsInfinity(availableSize.Height) && !double.IsInfinity(availableSize.Width))
				{
					// Used only when height is unbounded. Example: width 200 and ratio 0.5 measure
					// as 200 by 400.
					return new Size(availableSize.Width, availableSize.Width/WidthToHeightRatio.Value);
				}
				// Width unbounded: height 300 and ratio 1.5 measure as 450 by 300. With both or
				// neither dimension unbounded, the base measure is used.
				if (double.IsInfinity(availableSize.Width) && !double.IsInfinity(availableSize.Height))
				{
					return new Size(availableSize.Height*WidthToHeightRatio.Value, availableSize.Height);
				}
			}
			return base.MeasureOverride(availableSize);
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			_root = (Panel) GetTemplateChild("Root");
			UpdateContent();
			SizeChanged += ControlSizeChanged;
		}

		private void ControlSizeChanged(object sender, SizeChangedEventArgs e)
		{
			UpdateContent();
			UpdateLayout();
		}

		private static void ResourceKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = (ReplaceableContentControl) d;
			control.UpdateContent();
		}

		private void UpdateContent()
		{
			// Without the Root part or a key nothing changes, leaving any previous content in
			// place.
			if (_root != null && !string.IsNullOrEmpty(ResourceKey))
			{
				// The old control is detached before a new one is created, so Root holds a single
				// template instance from this control.
				if (_contentControl != null)
				{
					_contentControl.ClearValue(ContentControl.ContentTemplateProperty);
					_root.Children.Remove(_contentControl);
				}
				// The resource must be a ControlTemplate; any other type throws
				// InvalidCastException here.
				_contentControl = new ContentControl {Template = (ControlTemplate) Resource, VerticalAlignment = VerticalAlignment.Stretch, HorizontalAlignment = HorizontalAlignment.Stretch};
				_root.Children.Add(_contentControl);
			}
		}
	}
}
