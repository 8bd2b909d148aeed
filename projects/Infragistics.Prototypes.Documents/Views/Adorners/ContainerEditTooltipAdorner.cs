/*
 * Overlays a selected editable container with a tooltip whose text comes from the container's
 * root-container adapter. The adapter is resolved in Configure. Each time the bounds change,
 * UpdateRelativeProperties reads its SelectionTooltip into TooltipText, whose change callback
 * copies it into TooltipControl.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
	public partial class ContainerEditTooltipAdorner : BaseUserControlAdorner
	{
		/// <summary>
		/// Defaults to an empty string. The callback runs only when the value actually changes, so
		/// reassigning the same text leaves the control alone.
		/// </summary>
		public static readonly DependencyProperty TooltipTextProperty = DependencyProperty.Register(
			"TooltipText", 
			typeof (string), 
			typeof (ContainerEditTooltipAdorner),
			new PropertyMetadata(string.Empty, OnTooltipTextChanged));

		private IRootContainer _rootContainer;

		public ContainerEditTooltipAdorner(DesignerServices services)
			: base(services, false)
		{
			InitializeComponent();
			SetZIndex(AdornerIndex.Default);
		}

		public string TooltipText
		{
			get { return (string)GetValue(TooltipTextProperty); }
			set { SetValue(TooltipTextProperty, value); }
		}

		public override void Configure(DataObject adornedModel, FrameworkElement adornedVisual)
		{
			// Resolved before the base call, so the field is already set should the base
			// configuration lead to UpdateRelativeProperties, which reads it.
			_rootContainer = Services.AdapterService.Require<IRootContainer>(adornedModel);
			base.Configure(adornedModel, adornedVisual);
		}

		public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
		{
			var visualBounds = Services.LayerServices.ElementToAdornerTransformation(AdornedVisual).TransformBounds(new Rect(0, 0, AdornedVisual.ActualWidth, AdornedVisual.ActualHeight));
			var adornerBounds = new Rect(System.Windows.Controls.Canvas.GetLeft(this), System.Windows.Controls.Canvas.GetTop(this), AdornedVisual.ActualWidth, AdornedVisual.ActualHeight);

			if (visualBounds == adornerBounds)
			{
				return;
			}

			// The text is refreshed only here, so it stays as it was while the bounds are
			// unchanged.
			TooltipText = _rootContainer.SelectionTooltip;
			System.Windows.Controls.Canvas.SetLeft(this, visualBounds.X);
			System.Windows.Controls.Canvas.SetTop(this, visualBounds.Y);
			LayoutRoot.Width = visualBounds.Width;
			LayoutRoot.Height = visualBounds.Height;

			NotifyBoundsChanged(adornerBounds, visualBounds);
		}

		private static void OnTooltipTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((ContainerEditTooltipAdorner) d).UpdateTooltip();
		}

		private void UpdateTooltip()
		{
			TooltipControl.Content = TooltipText;
		}
	}
}
