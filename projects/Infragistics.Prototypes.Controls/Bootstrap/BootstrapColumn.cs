using System;
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Presentation;

namespace Infragistics.Prototypes.Controls.Bootstrap
{
	/// <summary>
	/// Represents a Bootstrap column.
	/// </summary>
	[TemplatePart(Name = "ContentCanvas", Type = typeof(FrameworkElement))]
	[TemplatePart(Name = "BackgroundOverlay", Type = typeof(FrameworkElement))]
	[TemplatePart(Name = "Background", Type = typeof(FrameworkElement))]
	[TemplatePart(Name = "Container", Type = typeof(BootstrapContainer))]
	[TemplatePart(Name = "VerticalScrollBar", Type = typeof(System.Windows.Controls.Primitives.ScrollBar))]
	[TemplatePart(Name = "HorizontalScrollBar", Type = typeof(System.Windows.Controls.Primitives.ScrollBar))]
	[TemplatePart(Name = "Panel", Type = typeof(FrameworkElement))]
	[TemplatePart(Name = "ScrollBarGrids", Type = typeof(FrameworkElement))]
	public class BootstrapColumn : ScrollableContainer
	{
		/// <summary>
		/// Identifies the Gutter dependency property.
		/// </summary>
		public static readonly DependencyProperty GutterProperty = DependencyProperty.Register("Gutter", typeof(int), typeof(BootstrapColumn), new PropertyMetadata(30, OnGutterChanged));

		/// <summary>
		/// Identifies the BackgroundImageSource attached depdency property.
		/// </summary>
		public static readonly DependencyProperty BackgroundImageSourceProperty = DependencyProperty.RegisterAttached("BackgroundImageSource", typeof(ImageSource), typeof(BootstrapContainer), null);

		/// <summary>
		/// Identifies the BackgroundImageStretch attached depdency property.
		/// </summary>
		public static readonly DependencyProperty BackgroundImageStretchProperty = DependencyProperty.RegisterAttached("BackgroundImageStretch", typeof(Stretch), typeof(BootstrapContainer), null);

		#region Constructor

		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		public BootstrapColumn()
		{
			// This replaces the key set by the base constructor, so the BootstrapColumn style is
			// the one looked up.
			base.DefaultStyleKey = typeof(BootstrapColumn);
		}

		#endregion Constructor

		/// <summary>
		/// Gets or sets the bootstrap gutter.
		/// </summary>
		public int Gutter
		{
			get { return (int)GetValue(GutterProperty); }
			set { SetValue(GutterProperty, value); }
		}

		/// <summary>
		/// Gets or sets the Column background image source.
		/// </summary>
		public ImageSource BackgroundImageSource
		{
			// These properties are registered as attached with BootstrapContainer as owner. This
			// wrapper reads and writes them on the column itself.
			get { return (ImageSource)GetValue(BackgroundImageSourceProperty); }
			set { SetValue(BackgroundImageSourceProperty, value); }
		}

		/// <summary>
		/// Gets or sets the Column background image stretch.
		/// </summary>
		public Stretch BackgroundImageStretch
		{
			get { return (Stretch)GetValue(BackgroundImageStretchProperty); }
			set { SetValue(BackgroundImageStretchProperty, value); }
		}

		#region Event Handlers

		/// <summary>
		/// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>.
		/// In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// The base call must come first because it looks up the Container part. Without it,
			// UpdateGutter finds no container and the gutter is lost.
			base.OnApplyTemplate();
			// Gutter changes made before the template existed had no container to reach, so the
			// current value, 30 by default, is pushed now.
			UpdateGutter();

			// Container updates are relayed as the column's own VisualUpdated event.
			var container = Container as IExplicitUpdateNotifier;
			if (container != null)
				container.VisualUpdated += OnChildVisualUpdated;
		}

		private static void OnGutterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((BootstrapColumn)d).UpdateGutter();
		}

		#endregion Event Handlers

		#region Methods

		private void UpdateGutter()
		{
			// Only a BootstrapContainer receives the gutter. Any other container type leaves it
			// unused.
			var container = Container as BootstrapContainer;
			if (container != null)
				container.Gutter = Gutter;
		}

		private void OnChildVisualUpdated(object sender, EventArgs e)
		{
			// Subscribers to the column hear container updates as well as the column's own
			// background passes.
			NotifyVisualUpdated();
		}

		#endregion Methods
	}
}
