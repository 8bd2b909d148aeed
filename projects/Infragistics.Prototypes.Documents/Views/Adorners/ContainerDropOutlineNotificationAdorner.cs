/*
 * Draws an outline around a container during a drop and keeps it in step with the container's
 * bounds in the adorner layer.
 */
using System.Windows;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
	public partial class ContainerDropOutlineNotificationAdorner : BaseUserControlAdorner
	{
		public ContainerDropOutlineNotificationAdorner()
		{
			InitializeComponent();
			SetZIndex(AdornerIndex.DockingOutlineNotifications);
		}

		public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
		{
			var visualBounds = Services.LayerServices.ElementToAdornerTransformation(AdornedVisual)
				.TransformBounds(new Rect(0, 0, AdornedVisual.ActualWidth, AdornedVisual.ActualHeight));

			var adornerBounds = new Rect(
				System.Windows.Controls.Canvas.GetLeft(this),
				System.Windows.Controls.Canvas.GetTop(this), 
				AdornedVisual.ActualWidth,
                AdornedVisual.ActualHeight);

			// Skips work when the canvas position and the visual's own untransformed size already
			// match the transformed bounds.
			if (visualBounds == adornerBounds)
			{
				return;
			}

			// The outline grows by its stroke on every side: with StrokeThickness 2, a visual at
			// (10, 20) sized 100 by 50 gives left 8, top 18 and a 104 by 54 root.
			System.Windows.Controls.Canvas.SetLeft(this, visualBounds.X - LayoutRoot.StrokeThickness);
			System.Windows.Controls.Canvas.SetTop(this, visualBounds.Y - LayoutRoot.StrokeThickness);
			LayoutRoot.Width = visualBounds.Width + LayoutRoot.StrokeThickness * 2;
			LayoutRoot.Height = visualBounds.Height + LayoutRoot.StrokeThickness * 2;

			NotifyBoundsChanged(adornerBounds, visualBounds);
		}

		protected override void OnAdornerDisposed()
		{
			base.OnAdornerDisposed();
		}
	}
}
